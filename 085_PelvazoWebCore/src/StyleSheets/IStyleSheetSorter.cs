/*
 * Declares putting a sequence of style sheets into an order.
 */
using System.Collections.Generic;

namespace Pelvazo.Web.Core.StyleSheets
{
    public interface IStyleSheetSorter
    {
        IEnumerable<IStyleSheet> Order(IEnumerable<IStyleSheet> styleSheets);
    }
}
