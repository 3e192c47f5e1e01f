/*
 * Wraps an HTML control with the style sheets, script bundles and client object builders it needs,
 * and renders the control to a string on demand.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.HtmlControls;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Controls;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public class ScriptedHtmlGenericControlFragment : IScriptedHtmlFragment
    {
        public ScriptedHtmlGenericControlFragment(
            HtmlGenericControl control,
            IEnumerable<IStyleSheet> styleSheets,
            PrintScriptBundles scripts,
            IEnumerable<IClientObjectBuilder> clientObjectBuilders)
        {
            Control = control;
            // Copied into lists so that later changes to the source sequences, or re-running a
            // deferred query, do not alter this fragment.
            StyleSheets = styleSheets.ToList();
            Scripts = scripts;
            ClientObjectBuilders = clientObjectBuilders.ToList();
        }

        public HtmlGenericControl Control { get; }
        /// <summary>
        /// Renders on every access, so style changes made to Control after construction show up in
        /// Contents.
        /// </summary>
        public string Contents => Control.RenderToString();
        public IEnumerable<IStyleSheet> StyleSheets { get; }
        public PrintScriptBundles Scripts { get; }
        public IEnumerable<IClientObjectBuilder> ClientObjectBuilders { get; }
    }
}
