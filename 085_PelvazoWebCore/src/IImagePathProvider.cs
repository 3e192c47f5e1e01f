using System;

namespace Pelvazo.Web.Core
{

    /// <summary>
    /// Builds URLs for content resources and for image blobs addressed by resource id.
    /// </summary>
    public interface IImagePathProvider
    {
        /// <summary>
        /// Gets a URL path for a content resource. Handles html encoding
        /// of the / separators in a path.
        /// </summary>
        string GetContentUrl(string resourceName, bool encode, params UrlParameter[] args);
        string GetImageBlobUrl(Guid resourceId);
    }
}
