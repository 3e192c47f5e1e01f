/*
 * Supplies the name fragments that the FilteredStyleSheets base uses as its blacklist.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
    public class PortalStyleSheets : FilteredStyleSheets
    {
        /// <summary>
        /// Each fragment is dot-delimited, such as ".Admin.".
        /// </summary>
        private readonly string[] _blacklist = { ".External.", ".Consumer.", ".Admin.", ".Legacy.", ".Print.", ".Upgrade." };

        public PortalStyleSheets(AllStyleSheets allStyleSheets, IStyleSheetSorter styleSheetSorter) : base(allStyleSheets, styleSheetSorter)
        {
        }

        protected override IEnumerable<string> Blacklist => _blacklist;
    }
}
