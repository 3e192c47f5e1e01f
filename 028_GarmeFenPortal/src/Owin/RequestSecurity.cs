/*
 * Throws a 403 HttpException unless a non-null return URL is a rooted relative path or an absolute
 * URL whose host exactly equals the given host.
 */
using System;
using System.Net;
using System.Web;

namespace GarmeFen.Portal.Owin
{
    public static class RequestSecurity
    {
        public static void EnsureSafeRedirectUrl(string returnUrl, string host)
        {
            if (returnUrl != null)
            {
                // Leading // or /\ are rejected because browsers read them as another host; the
                // absolute-URL host check is case-sensitive and ignores the port.
                var isLocal = (returnUrl.StartsWith("/", StringComparison.Ordinal)
                        && !returnUrl.StartsWith("//", StringComparison.Ordinal)
                        && !returnUrl.StartsWith("/\\", StringComparison.Ordinal)
                        && Uri.IsWellFormedUriString(returnUrl, System.UriKind.Relative))
                    || (Uri.IsWellFormedUriString(returnUrl, System.UriKind.Absolute) && new Uri(returnUrl).Host == host);

                if (!isLocal)
                {
                    throw new HttpException((int)HttpStatusCode.Forbidden, "Cannot redirect to a different host");
                }
            }
        }
    }
}
