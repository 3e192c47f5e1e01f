/*
 * Builds a URL string for an embedded image.
 */
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers
{
    public interface IImageUrlBuilder
    {
        string BuildUrl(EmbeddedImage embeddedImage);
    }
}
