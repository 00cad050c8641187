namespace MelsaZa
{
    public partial class Gracias
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.WebControls.Label L1;

        protected global::System.Web.UI.HtmlControls.HtmlForm GraciasForm;
    }
}
