using System.Linq;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// Maps a content path to a URL that can be written into HTML.
    /// </summary>
    public interface IContentUrlResolver
    {
        /// <summary>
        /// Create an HTML compatible relative path to the content
        /// that can then be used to reference the content from
        /// which requests are made to the server.
        /// </summary>
        string Create(ContentPath contentPath);
    }
}
