/*
 * Declares a builder that produces one style sheet.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.StyleSheets
{
    [RegisterAllImplementations]
    public interface IStyleSheetBuilder
    {
        IStyleSheet Build();
    }
}
