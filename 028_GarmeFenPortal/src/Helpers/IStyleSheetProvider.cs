/*
 * Exposes a sequence of style sheets.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers
{
    public interface IStyleSheetProvider
    {
        IEnumerable<IStyleSheet> Styles { get; }
    }
}
