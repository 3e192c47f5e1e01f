/*
 * OR-combines script bundle flags starting from None, so an empty sequence gives None, and A with
 * B gives A | B.
 */
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Portal.Printing.HtmlFragment.Scripts
{
    public static class PrintScriptBundlesExtensions
    {
        public static PrintScriptBundles Union(this IEnumerable<PrintScriptBundles> bundles)
        {
            return bundles.Aggregate(PrintScriptBundles.None, (union, bundle) => union | bundle);
        }
    }
}
