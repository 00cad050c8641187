// Stand-in for Microsoft.AspNet.Web.Optimization (not served here): style bundles, no minifying.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace System.Web.Optimization
{
    public static class BundleTable
    {
        public static readonly BundleCollection Bundles = new BundleCollection();
    }

    public class BundleCollection : KeyedCollection<string, StyleBundle>
    {
        protected override string GetKeyForItem(StyleBundle bundle)
        {
            return bundle.Path;
        }
    }

    public class StyleBundle
    {
        public readonly string Path;
        public readonly List<string> Files = new List<string>();

        public StyleBundle(string virtualPath)
        {
            Path = virtualPath;
        }

        public StyleBundle Include(params string[] virtualPaths)
        {
            Files.AddRange(virtualPaths);
            return this;
        }
    }

    public static class Styles
    {
        public static IHtmlString Render(params string[] paths)
        {
            var html = new StringBuilder();
            foreach (var path in paths)
            {
                foreach (var file in BundleTable.Bundles[path].Files)
                {
                    // This writes one link per file every time; the real Styles.Render does that
                    // only with optimizations off, and otherwise links the bundle URL.
                    html.AppendLine("<link href=\"" + VirtualPathUtility.ToAbsolute(file) + "\" rel=\"stylesheet\"/>");
                }
            }
            return new HtmlString(html.ToString());
        }
    }
}
