/*
 * Builds a style sheet of image classes by parsing the given HTML.
 */
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers
{
    public interface IContentParsingImageClassesStyleSheetBuilder
    {
        IStyleSheet Build(string html);
    }
}
