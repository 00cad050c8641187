/*
 * xUnit tests of FuncionesComunes that check the mails it sends, as caught by a local SMTP server,
 * and its file reading. One Correo is shared by every test in the class. The constructor runs
 * before each test: it empties the caught mail, deletes Pruebas.db from the output folder and
 * reruns src/App_Data/Esquema.sql through AccessConeccion, using the repository root from
 * Servidor.Raiz. Inserta then seeds rows through the same configured connection string before the
 * call under test runs.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using netDumbster.smtp;
using Xunit;

namespace MelsaZa.Tests
{
    public class Correo : IDisposable
    {
        /// <summary>
        /// Only mail sent to port 2526 reaches Recibidos, and this server lasts for the whole test
        /// class.
        /// </summary>
        public readonly SimpleSmtpServer Servidor = SimpleSmtpServer.Start(2526);

        public MimeMessage[] Recibidos()
        {
            // Parses each caught raw message as UTF-8 into a MimeMessage, so the tests compare
            // decoded headers and the HTML body rather than the text on the wire.
            return Servidor.ReceivedEmail.Select(m => MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(m.Data)))).ToArray();
        }

        public void Dispose()
        {
            Servidor.Stop();
        }
    }

    public class FuncionesPruebas : IClassFixture<Correo>
    {
        readonly Correo correo;
        readonly FuncionesComunes funciones = new FuncionesComunes();

        public FuncionesPruebas(Correo correo)
        {
            this.correo = correo;
            correo.Servidor.ClearReceivedEmail();
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pruebas.db"));
            new AccessConeccion().ExecutaEscalar(File.ReadAllText(Path.Combine(Servidor.Raiz, "src/App_Data/Esquema.sql")));
        }

        static void Inserta(string sql, params object[] valores)
        {
            ConnectionStringSettings cadena = ConfigurationManager.ConnectionStrings["MelsaZa"];
            using (DbConnection conexion = DbProviderFactories.GetFactory(cadena.ProviderName).CreateConnection())
            {
                conexion.ConnectionString = cadena.ConnectionString;
                conexion.Open();
                DbCommand comando = conexion.CreateCommand();
                comando.CommandText = sql;
                for (int i = 0; i < valores.Length; i++)
                {
                    DbParameter parametro = comando.CreateParameter();
                    parametro.ParameterName = "@p" + i;
                    parametro.Value = valores[i];
                    comando.Parameters.Add(parametro);
                }
                comando.ExecuteNonQuery();
            }
        }

        [Fact]
        public void InventarioAvisaEnElMinimoSumado()
        {
            // Key 1 has two rows whose existences, 3 and 2, add up to the 5 the mail shows beside
            // a minimum of 5, so reaching the minimum is enough for a warning. Key 2, at 6 over 5,
            // and key 3, with no rows, must send nothing.
            string sql = "INSERT INTO inv.rwExistencias VALUES (@p0, 'P-1', 'Tornillo', @p1, @p2)";
            Inserta(sql, 1, 3, 4);
            Inserta(sql, 1, 2, 5);
            Inserta(sql, 2, 6, 5);
            funciones.EnviaCorreoInventario(2);
            funciones.EnviaCorreoInventario(3);
            Assert.Empty(correo.Recibidos());
            funciones.EnviaCorreoInventario(1);
            MimeMessage mail = Assert.Single(correo.Recibidos());
            Assert.Equal("inventarios@empresa.example", mail.To.ToString());
            Assert.Contains("Cantidad en Existencia:    </b>5<br><b>Mínimo para el producto:    </b>5<br>", mail.HtmlBody);
        }

        [Fact]
        public void EncuestaEnEspanolOIngles()
        {
            // esp gives the Spanish subject and en the English one. Both links carry ee, lan and a
            // key, and the Spanish link checks the key as 15 capital letters.
            funciones.EnviaEncuesta("7", "esp", "cliente@example.com");
            MimeMessage mail = Assert.Single(correo.Recibidos());
            Assert.Equal("cliente@example.com", mail.To.ToString());
            Assert.Equal("Encuesta Satisfacción al Cliente (Servicios)   Empresa Ejemplo", mail.Subject);
            Assert.Matches("href=\"http://encuestas.empresa.example/Encuesta.aspx\\?ee=7&lan=esp&key=[A-Z]{15}\"", mail.HtmlBody);
            correo.Servidor.ClearReceivedEmail();
            funciones.EnviaEncuesta("7", "en", "cliente@example.com");
            mail = Assert.Single(correo.Recibidos());
            Assert.Equal("Client Satisfaction Survey (Service) Empresa Ejemplo", mail.Subject);
            Assert.Contains("href=\"http://encuestas.empresa.example/Encuesta.aspx?ee=7&lan=en&key=", mail.HtmlBody);
        }

        [Fact]
        public void EncuestaRespondidaAvisaConNombreYComentarios()
        {
            // Survey 5 points to contact 10, whose name has angle brackets, so the HTML encoding
            // of both the name and the comments can be checked. A non-numeric id sends nothing,
            // and survey 6, which has no row, still mails its comments.
            Inserta("INSERT INTO dbo.Contactos VALUES (@p0, @p1)", 10, "Ana <Ruiz>");
            Inserta("INSERT INTO cli.EncuestaEnviada VALUES (@p0, @p1)", 5, 10);
            funciones.EncuestaRespondida("x", "nada");
            Assert.Empty(correo.Recibidos());
            funciones.EncuestaRespondida("5", "Muy <bien>");
            MimeMessage mail = Assert.Single(correo.Recibidos());
            Assert.Equal("customercare@empresa.example, soporte@proveedor.example", mail.To.ToString());
            Assert.Contains("<b>Ana &lt;Ruiz&gt;</b>", mail.HtmlBody);
            Assert.Contains("<b>Muy &lt;bien&gt;</b>", mail.HtmlBody);
            correo.Servidor.ClearReceivedEmail();
            funciones.EncuestaRespondida("6", "Bien");
            Assert.Contains("<b>Bien</b>", Assert.Single(correo.Recibidos()).HtmlBody);
        }

        [Fact]
        public void BytesDeArchivo()
        {
            // Includes 0, 255, a line feed and a carriage return, so any text decoding or newline
            // change on the way shows up as a mismatch.
            byte[] bytes = { 0, 1, 2, 255, 10, 13 };
            string archivo = Path.GetTempFileName();
            File.WriteAllBytes(archivo, bytes);
            Assert.Equal(bytes, funciones.GetBytesFromFile(archivo));
            File.Delete(archivo);
        }
    }
}
