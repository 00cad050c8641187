using System;
using System.Web.UI;
using System.Web.Optimization;

namespace MelsaZa
{
    public class Global : System.Web.HttpApplication
    {
        void Application_Start(object sender, EventArgs e)
        {
            // Code that runs on application startup
            BundleConfig.RegisterBundles(BundleTable.Bundles);
            // Bundles are registered before the OpenAuth providers, both once per application
            // start.
            AuthConfig.RegisterOpenAuth();
        }

        void Application_End(object sender, EventArgs e)
        {
            //  Code that runs on application shutdown

        }

        /// <summary>
        /// Left empty, so unhandled errors get the default ASP.NET handling.
        /// </summary>
        void Application_Error(object sender, EventArgs e)
        {
            // Code that runs when an unhandled error occurs

        }
    }
}
