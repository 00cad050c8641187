/*
 * Sends three kinds of HTML notification mail and reads whole files into byte arrays. The
 * constructor sets up two SMTP clients with network delivery and explicit credentials. The
 * inventory alert goes out through smtp, and both survey mails go out through smtpEncuesta. The
 * alert and answered-survey methods first read their data through AccessConeccion, using SQL built
 * from their arguments, then build the body and send it. Every send failure is caught and dropped,
 * so callers cannot tell whether a mail left.
 */
using System;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Data;
using System.IO;
using System.Text;

namespace MelsaZa
{
    class FuncionesComunes
    {
        public const string MailRecibeInv = "inventarios@empresa.example";
        public const string MailEnviaInv = "noresponder@empresa.example";
        public const string MailEnviaEncuesta = "customercare@empresa.example";
        
        public bool Principal;
        public SmtpClient smtp;
        public SmtpClient smtpEncuesta;

        public FuncionesComunes()
        {
            Principal = false;
            smtp = new SmtpClient();
            smtp.UseDefaultCredentials = false;
            smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
            smtp.Credentials = new System.Net.NetworkCredential(MailEnviaInv, "SMTP_PASSWORD_INVENTARIO");

            smtpEncuesta = new SmtpClient();
            smtpEncuesta.UseDefaultCredentials = false;
            smtpEncuesta.DeliveryMethod = SmtpDeliveryMethod.Network;
            smtpEncuesta.Credentials = new System.Net.NetworkCredential(MailEnviaEncuesta, "SMTP_PASSWORD_ENCUESTA");
        }

        /// <summary>
        /// Sums Cantidad for one product across the rows of inv.rwExistencias and takes the largest
        /// Minimo, grouped by Producto and Descripcion, then mails only when that stock is at or
        /// below the minimum.
        /// </summary>
        public void EnviaCorreoInventario(int IDProducto)
        {
            var sql = "SELECT        Producto, Descripcion, SUM(Cantidad) AS Cantidad, MAX(Minimo) Minimo " +
                      "FROM            inv.rwExistencias " +
                      "WHERE IDProducto ="+IDProducto+" "+
                      "GROUP BY Producto, Descripcion ";
            string Producto = "";
            string Descripcion = "";
            string Cantidad = "";
            string Minimo = "";
            
            AccessConeccion acceso = new AccessConeccion();

            DataTable dt = acceso.ObtieneTabla(sql);
            foreach (DataRow row in dt.Rows)
            {
                Producto = row["Producto"].ToString();
                Descripcion = row["Descripcion"].ToString();
                Cantidad = row["Cantidad"].ToString();
                Minimo = row["Minimo"].ToString();
                // If the product appears under more than one Producto/Descripcion pair, only the
                // first row returned is checked and reported.
                break;
            }

            // An unknown product, or a null SUM or MAX, leaves Cantidad or Minimo empty: no mail.
            int iCantidad;
            int iMinimo;
            // Text that is not a whole number, such as a decimal sum like 3.50, also fails
            // int.TryParse, so no mail is sent.
            if (!int.TryParse(Cantidad, out iCantidad) || !int.TryParse(Minimo, out iMinimo)) { return; }
            // Equal values count as reached: with Cantidad 4 and Minimo 4 the mail is sent, but
            // with Cantidad 5 it is not.
            if (iCantidad > iMinimo) { return; }

            string strBody = "Hola, La siguiente Parte ha alcanzado su inventario mínimo, a continuación la información:" +
                    "<br><br><b>Producto:    </b>" + Producto +
                    "<br><b>Descripcion:    </b>" + Descripcion +
                    "<br><b>Cantidad en Existencia:    </b>" + Cantidad +
                    "<br><b>Mínimo para el producto:    </b>" + Minimo +
                    "<br><br><br><br><b>Gracias por su atención</b>";
            MailMessage mail = new MailMessage(MailEnviaInv, MailRecibeInv, "Producto en inventario Mínimo", strBody);
            mail.IsBodyHtml = true;
            try
            {
                smtp.Send(mail);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Builds size uppercase letters from A to Z, one random byte per letter: byte 200 gives
        /// 200 % 26 = 18, and 65 + 18 = 83, which is 'S'. A size of 0 returns an empty string.
        /// </summary>
        private string RandomString(int size)
        {
            StringBuilder builder = new StringBuilder();
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[1];
                for (int i = 0; i < size; i++)
                {
                    random.GetBytes(buffer);
                    builder.Append(Convert.ToChar(65 + buffer[0] % 26));
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Reports an answered survey. Only an ee that parses as a long goes on; anything else
        /// returns without querying or mailing. The contact name and the comments are HTML-encoded
        /// before they go into the body.
        /// </summary>
        public void EncuestaRespondida(string ee, string coments)
        {
            long idEncuesta;
            if (!long.TryParse(ee, out idEncuesta)) { return; }
            string sql = "SELECT        Cont.Nombre " +
            "FROM dbo.Contactos AS Cont WITH (nolock) INNER JOIN " +
            "cli.EncuestaEnviada AS EE WITH (NOLOCK) ON Cont.Contacto = EE.Contacto " +
            "WHERE        (EE.ID = " + idEncuesta + ")";
            AccessConeccion acceso = new AccessConeccion();
            // No matching contact leaves the name empty.
            string nombre = Convert.ToString(acceso.ExecutaEscalar(sql));

            string strSubject = "Encuesta Contestada";
            string strBody = "<b>Buena Tarde.</b><br> El contacto <b>"+ System.Net.WebUtility.HtmlEncode(nombre) + "</b> respondio la encuesta enviada con los " +
                "siguientes comentarios <b>"+System.Net.WebUtility.HtmlEncode(coments)+"</b>."+
            "<br><br><br>";
            // The recipient string holds two addresses separated by a comma, and MailMessage turns
            // them into two To recipients.
            MailMessage mail = new MailMessage(MailEnviaEncuesta, "customercare@empresa.example,soporte@proveedor.example", strSubject, strBody);
            mail.IsBodyHtml = true;
            try
            {
                smtpEncuesta.Send(mail);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Mails the survey link to correco. The values ee and lan go into the query string as
        /// given, and key is a fresh 15-letter random string that is not stored here.
        /// </summary>
        public void EnviaEncuesta(string ee, string lan,string correo)
        {
            string url = "encuestas.empresa.example/Encuesta.aspx?ee=" + ee + "&lan=" + lan + "&key=" + RandomString(15);
            string strBody = "";
            string strSubject = "";
            // Only the exact value esp picks Spanish; any other lan, including null, gets the
            // English text.
            if (lan == "esp")
            {
                strSubject = "Encuesta Satisfacción al Cliente (Servicios)   Empresa Ejemplo";
                strBody = "<b>Buena Tarde.</b><br> " +
"Empresa Ejemplo le envía un cordial Saludo "+
"y siguiendo nuestro proceso de mejora continua ponemos "+
"a su disposición nuestra encuesta de <u>Satisfacción al Cliente.</u>"+
"<br><br>"+
"De la manera más atenta le pedimos  tomar 5 minutos de su tiempo "+
"para contestar esta encuesta y así poder mejorar nuestros servicios y "+ 
"la atención que le ofrecemos."+
"<br><br>"+
"Sin más por el momento quedo a sus órdenes.<br><br>" +
"<br> <a href=\"http://" + url + "\">" +  url.Replace("encuestas.empresa.example", "http://www.empresa.example")+
"</a> ";
            }
else {

                strSubject = "Client Satisfaction Survey (Service) Empresa Ejemplo";
                strBody = "<b>Dear Customer:</b><br> "+
"Empresa Ejemplo sends warm greetings and kind regards. "+
"And to continue the process of improvement and  <u>Customer Satisfaction</u>"+
"<br>"+
"We would like to help us on this Customer satisfaction survey."+                         
                        
"<br><br>"+
"We´ll really appreciate if you take this poll, "+ 
"it will only take 5 minutes to answer it, it will "+
"help us to improve and develop a "+
"<br>" +
"better service, Gladly We share this improvement "+
"with all our customers, hoping the participation of all of you."
+"<br>"+
"I´m at your orders for any questions or any assistance you may need. "+
                        
                        "<br><br>" +
" <a href=\"http://" + url + "\">" +  url.Replace("encuestas.empresa.example", "http://www.empresa.example")+
"</a> <br><br>"+
"<b>Dear Customer:</b><br> ";
}
            // correo is used unchanged as the To list, so a comma-separated value reaches several
            // recipients.
            MailMessage mail = new MailMessage(MailEnviaEncuesta, correo, strSubject, strBody);
            mail.IsBodyHtml = true;
            try
            {
                smtpEncuesta.Send(mail);
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Reads the whole file with a single Read sized by the file length. A file larger than
        /// int.MaxValue bytes makes Convert.ToInt32 throw. If OpenRead throws, fs stays null and
        /// the finally block skips the close.
        /// </summary>
        public byte[] GetBytesFromFile(string fullFilePath)
        {
            FileStream fs = null;
            try
            {
                fs = System.IO.File.OpenRead(fullFilePath);
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, Convert.ToInt32(fs.Length));
                return bytes;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
        }
    }
}
