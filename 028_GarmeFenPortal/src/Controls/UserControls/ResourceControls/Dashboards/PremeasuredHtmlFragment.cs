/*
 * Pairs an already rendered HTML fragment with a height measured elsewhere, so it can be used
 * wherever a measured fragment is expected.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public class PremeasuredHtmlFragment : IMeasuredHtmlFragment
    {
        public PremeasuredHtmlFragment(IScriptedHtmlFragment fragment, Pixels height)
        {
            // Contents is read once here. For a control-backed fragment that renders the HTML now,
            // and later changes to the control are not picked up.
            Contents = fragment.Contents;
            StyleSheets = fragment.StyleSheets;
            Scripts = fragment.Scripts;
            ClientObjectBuilders = fragment.ClientObjectBuilders;
            Height = height;
        }

        public string Contents { get; }
        public IEnumerable<IStyleSheet> StyleSheets { get; }
        public PrintScriptBundles Scripts { get; }
        public IEnumerable<IClientObjectBuilder> ClientObjectBuilders { get; }
        public Pixels Height { get; }
    }
}
