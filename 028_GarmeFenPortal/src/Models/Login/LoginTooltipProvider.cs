using System.Collections.Generic;
using System.Linq;
using Pelvazo.Web.Core.Tooltips;

namespace GarmeFen.Portal.Models.Login
{
    /// <summary>
    /// The sign-in page's own tooltips, the only provider LoginTooltipsClientObjectBuilder publishes (in no file; written
    /// from that caller). No tooltip texts for the sign-in page are in the tree, so it publishes no tooltip group, and
    /// the page gets none of the portal's other tooltips either.
    /// </summary>
    public class LoginTooltipProvider : ITooltipProvider
    {
        public IEnumerable<TooltipInfo> ScriptedTooltips => Enumerable.Empty<TooltipInfo>();
    }
}
