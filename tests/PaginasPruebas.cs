/*
 * End-to-end tests of the ASP.NET pages, served by Mono's FastCGI server behind nginx. Servidor is
 * created once per test class: its field initializers start both processes at the repository root,
 * Obtiene polls until the site answers, and Dispose stops nginx before killing the FastCGI server.
 * The tests request pages over HTTP on port 8080 and check the rendered HTML.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace MelsaZa.Tests
{
    // Starts the site as the start script does: fastcgi-mono-server4 behind nginx with the repo's nginx.conf.
    public class Servidor : IDisposable
    {
        /// <summary>
        /// Four levels up from the test output folder, taken as the repository root. It serves as
        /// the working directory, the nginx prefix and the base path for Esquema.sql in the other
        /// tests.
        /// </summary>
        public static readonly string Raiz = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        /// <summary>
        /// Serves the src folder as the application root on TCP port 9000.
        /// </summary>
        readonly Process fastcgi = Inicia("fastcgi-mono-server4", "/applications=/:src /socket=tcp:127.0.0.1:9000");
        static readonly string Nginx = "-p " + Raiz + "/ -c nginx.conf";
        readonly Process nginx = Inicia("nginx", Nginx);
        public readonly HttpClient Web = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8080"), Timeout = TimeSpan.FromMinutes(2) };

        static Process Inicia(string programa, string argumentos)
        {
            return Process.Start(new ProcessStartInfo(programa, argumentos) { WorkingDirectory = Raiz, UseShellExecute = false });
        }

        public string Obtiene(string ruta)
        {
            // Retries while the servers start up: failures 0 through 59 each wait 500 ms, so after
            // about 30 seconds the 61st failure is thrown to the test.
            for (int i = 0; ; i++)
            {
                try
                {
                    return Web.GetStringAsync(ruta).Result;
                }
                catch (AggregateException) when (i < 60)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }
        }

        public void Dispose()
        {
            // The stop signal uses the same prefix and config so that it reaches the running
            // nginx; only after that is the first nginx process awaited.
            Inicia("nginx", Nginx + " -s stop").WaitForExit();
            nginx.WaitForExit();
            fastcgi.Kill();
            fastcgi.WaitForExit();
        }
    }

    public class PaginasPruebas : IClassFixture<Servidor>
    {
        readonly Servidor servidor;

        public PaginasPruebas(Servidor servidor)
        {
            this.servidor = servidor;
        }

        [Fact]
        public void GraciasEnInglesYEspanol()
        {
            string ingles = servidor.Obtiene("/Gracias.aspx?lan=en");
            Assert.Contains("<span id=\"L1\">Thank you for helping us improve</span>", ingles);
            Assert.Contains("<link href=\"/Content/Site.css\" rel=\"stylesheet\"/>", ingles);
            // Without lan, the page falls back to Spanish.
            Assert.Contains("<span id=\"L1\">Gracias por ayudarnos a mejorar</span>", servidor.Obtiene("/Gracias.aspx"));
        }

        [Fact]
        public void EncuestaEnviadaLlevaAGracias()
        {
            string ruta = "/Encuesta.aspx?ee=x&lan=en";
            // Copies the hidden fields, such as the view state, from the GET so the postback is
            // accepted. It then adds the comment box and the Enviar button name so that
            // Enviar_Click runs.
            var campos = Regex.Matches(servidor.Obtiene(ruta), "type=\"hidden\" name=\"(\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
            campos["Comentarios"] = "Muy bien";
            campos["Enviar"] = "Enviar";
            HttpResponseMessage respuesta = servidor.Web.PostAsync(ruta, new FormUrlEncodedContent(campos)).Result;
            // HttpClient follows the redirect, so the final request URI shows where Enviar_Click
            // sent the browser, with lan kept.
            Assert.Equal("/Gracias.aspx?lan=en", respuesta.RequestMessage.RequestUri.PathAndQuery);
            Assert.Contains("Thank you for helping us improve", respuesta.Content.ReadAsStringAsync().Result);
        }
    }
}
