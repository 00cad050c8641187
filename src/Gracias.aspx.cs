/*
 * Shows the survey thank-you page; lan=en switches the label to English, otherwise the label keeps
 * its text from the markup.
 */
using System;
using System.Data.SqlClient;

namespace MelsaZa
{
    public partial class Gracias : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string lan = Request["lan"];
            string tipo = "_";

            if (lan == "en") { L1.Text = "Thank you for helping us improve"; }
            
            
            if (tipo != "_") { L1.Text = tipo; }
        }
    }
}
