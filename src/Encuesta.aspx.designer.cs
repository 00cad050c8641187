namespace MelsaZa
{
    public partial class Encuesta
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.WebControls.TextBox Comentarios;

        protected global::System.Web.UI.WebControls.Button Enviar;

        protected global::System.Web.UI.HtmlControls.HtmlForm EncuestaForm;
    }
}
