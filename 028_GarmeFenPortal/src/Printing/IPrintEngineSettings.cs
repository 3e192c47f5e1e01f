/*
 * Print engine settings: CSS classes for the document and the style sheets to include.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing
{
    public interface IPrintEngineSettings
    {
        IEnumerable<string> DocumentCssClasses { get; }
        IEnumerable<IStyleSheet> Styles { get; }
    }
}
