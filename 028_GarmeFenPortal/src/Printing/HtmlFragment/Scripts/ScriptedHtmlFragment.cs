/*
 * Extends HtmlFragment with script bundles and client object builders, which only the
 * four-argument constructor sets. The other constructors leave Scripts at its default value and
 * ClientObjectBuilders as an empty array.
 */
using System.Collections.Generic;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing.HtmlFragment.Scripts
{
    public class ScriptedHtmlFragment : HtmlFragment, IScriptedHtmlFragment
    {
        /// <summary>
        /// Shared instance from the parameterless constructor, with empty contents and no style
        /// sheets.
        /// </summary>
        public static readonly IScriptedHtmlFragment Empty = new ScriptedHtmlFragment();

        public ScriptedHtmlFragment()
        {
        }

        public ScriptedHtmlFragment(string content)
            : base(content)
        {
        }

        public ScriptedHtmlFragment(IEnumerable<IStyleSheet> styleSheets, string content)
            : base(styleSheets, content)
        {
        }

        public ScriptedHtmlFragment(IEnumerable<IStyleSheet> styleSheets, PrintScriptBundles scripts, IEnumerable<IClientObjectBuilder> clientObjectBuilders, string content)
            : base(styleSheets, content)
        {
            Scripts = scripts;
            ClientObjectBuilders = clientObjectBuilders;
        }

        public PrintScriptBundles Scripts { get; }

        public IEnumerable<IClientObjectBuilder> ClientObjectBuilders { get; } = new IClientObjectBuilder[] { };

        /// <summary>
        /// Also requires matching Scripts, but client object builders are not compared. The hash
        /// stays on contents alone, so equal instances still hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj) && obj.IfIs((IScriptedHtmlFragment f) => f.Scripts == Scripts);
        }

        public override int GetHashCode()
        {
            return Contents.GetHashCode();
        }
    }
}
