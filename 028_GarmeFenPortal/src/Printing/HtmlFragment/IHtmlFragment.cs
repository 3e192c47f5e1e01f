/*
 * A piece of HTML as a contents string plus the style sheets it needs.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing.HtmlFragment
{
    public interface IHtmlFragment
    {
        string Contents { get; }
        IEnumerable<IStyleSheet> StyleSheets { get; }
    }
}
