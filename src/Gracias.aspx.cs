using System;
using System.Data.SqlClient;

namespace MelsaZa
{
    public partial class Gracias : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string lan = "";
            string tipo = "";

            lan = Request["lan"];

            if (lan == "en") { L1.Text = "Thank you for helping us improve"; }
            
            
            // tipo is always empty here, so this line always sets the label to an empty string,
            // overwriting the English text.
            if (tipo != "_") { L1.Text = tipo; }
        }
    }
}
