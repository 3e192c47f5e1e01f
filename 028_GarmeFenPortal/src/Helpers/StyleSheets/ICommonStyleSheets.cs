using System.Collections.Generic;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
    /// <summary>
    /// The style sheets every page shares (CommonStyleSheets; PrintCommonStyleSheets for printed pages), in the
    /// order the pages take them; the print builders put them before the page's own sheets.
    /// </summary>
    public interface ICommonStyleSheets : IEnumerable<IStyleSheet>
    {
    }
}
