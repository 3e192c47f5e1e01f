/*
 * The response side of a request: redirects by URL or by route name, plus cache policy, cookies,
 * headers and status code. It can also check whether headers are already written and toggle
 * TrySkipIisCustomErrors.
 */
using System.Collections.Specialized;

namespace Pelvazo.Web.Core
{
    public interface IResponse
    {
        void Redirect(string url);
        void RedirectToRoute(string routeName, object routeValues);
        ICachePolicy            Cache { get; }
        System.Web.HttpCookieCollection Cookies { get; }
        bool                    TrySkipIisCustomErrors { get; set; }
        bool                    HeadersWritten { get; }
        int                     StatusCode { get; set; }
        NameValueCollection     Headers { get; }
    }
}
