/*
 * Builds the application's base URL from a request's scheme, authority and application path,
 * always ending in a slash.
 */
using System.Web;

namespace Pelvazo.Web.Core
{
    public static class RequestExtensions
    {
        public static string BaseUrl(this IRequest request)
        {
            var result = string.Empty;
            if (request != null)
            {
                result = request.Url.Scheme + "://" + request.Url.Authority + request.ApplicationPath;
            }

            // With ApplicationPath "/app" the result ends in "/app/", while a root path "/"
            // already ends in a slash and is left as is. A null request leaves the result empty.
            return VirtualPathUtility.AppendTrailingSlash(result);
        }
    }
}
