using System.Text.RegularExpressions;
using System.Web;
using GarmeFen.Portal.Helpers;

namespace GarmeFen.Portal.Content
{
    /// <summary>
    /// The image behind a pooled-image URL ("PooledImage/PooledImage?key=...", as ApplicationImagePool.Add gives
    /// it), read from the pool like PooledImageController does; null for another URL or a key no longer pooled.
    /// Written from its caller (WebResourceUrlResolver), beside ImageHandler's and BlobContentHandler's.
    /// </summary>
    public static class PooledImageUrlHelper
    {
        private static readonly Regex PooledImageUrlRegex = new Regex(@"(?<=PooledImage/PooledImage\?key=)(?<Key>[^&]+)", RegexOptions.Compiled);

        public static PelvazoWebResource ResourceFromUrl(string url)
        {
            var match = PooledImageUrlRegex.Match(HttpUtility.HtmlDecode(url));
            if (!match.Success)
                return null;

            var key = HttpUtility.UrlDecode(match.Groups["Key"].Value);
            var image = ApplicationImagePool.Instance.GetImage(key);
            return image == null ? null : new PelvazoWebResource(ApplicationImagePool.Instance.GetContentType(key), image.ToArray());
        }
    }
}
