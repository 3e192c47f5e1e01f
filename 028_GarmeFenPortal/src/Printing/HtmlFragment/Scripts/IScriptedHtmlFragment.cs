/*
 * Adds to an HTML fragment the print script bundles it needs and the client object builders for
 * its scripts.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Scripts;

namespace GarmeFen.Portal.Printing.HtmlFragment.Scripts
{
    public interface IScriptedHtmlFragment : IHtmlFragment
    {
        PrintScriptBundles Scripts { get; }
        IEnumerable<IClientObjectBuilder> ClientObjectBuilders { get; }
    }
}
