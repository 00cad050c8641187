/*
 * Survey postback: passes the ee query value and the comment text to EncuestaRespondida, then
 * redirects to Gracias.aspx, keeping lan.
 */
using System;

namespace MelsaZa
{
    public partial class Encuesta : System.Web.UI.Page
    {
        protected void Enviar_Click(object sender, EventArgs e)
        {
            new FuncionesComunes().EncuestaRespondida(Request["ee"], Comentarios.Text);
            Response.Redirect("Gracias.aspx?lan=" + Request["lan"]);
        }
    }
}
