/*
 * Renders an embedded image to an image blob, with or without URL parameters.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Resources.Blobs;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers
{
    public interface IEmbeddedImageRenderer
    {
        ImageBlob Render(EmbeddedImage embeddedImage);

        /// <summary>
        /// Marked CanBeNull, so this overload may return null and callers must check its result.
        /// </summary>
        [CanBeNull]
        ImageBlob Render(EmbeddedImage embeddedImage, IEnumerable<UrlParameter> args);
    }
}
