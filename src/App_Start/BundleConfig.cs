/*
 * Registers one style bundle, ~/Content/css, which holds only Site.css.
 */
using System.Web.Optimization;

namespace MelsaZa
{
    public class BundleConfig
    {
        public static void RegisterBundles(BundleCollection bundles)
        {
            bundles.Add(new StyleBundle("~/Content/css").Include("~/Content/Site.css"));
        }
    }
}
