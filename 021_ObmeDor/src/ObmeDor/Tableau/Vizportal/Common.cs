/*
 * Builds the XSRF request header for a server from its stored cookies. It finds the first cookie
 * named XSRF-TOKEN among those the container returns for the server URI and turns its value into
 * an X-XSRF-TOKEN header pair, giving an empty list when there is no such cookie.
 */
using System;
using System.Net;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau.Vizportal
{
    public static class Common
    {
        internal static FSharpList<Tuple<string, string>> tryGetXsrfToken(CookieContainer cookieContainer, IConnectionInfo connectionInfo)
        {
            XsrfHeaderMapper toHeader = XsrfHeaderMapper.Instance;
            XsrfCookieMatcher isXsrfCookie = XsrfCookieMatcher.Instance;
            // new Uri throws if Server is not an absolute URI string.
            CookieCollection cookies = cookieContainer.GetCookies(new Uri(connectionInfo.Server));
            // Only the first matching cookie is used, so the result holds zero or one pair.
            return OptionModule.ToList<Tuple<string, string>>(
                OptionModule.Map<Cookie, Tuple<string, string>>(
                    toHeader,
                    SeqModule.TryFind<Cookie>(
                        isXsrfCookie,
                        SeqModule.Cast<Cookie>(cookies))));
        }

        [Serializable]
        internal sealed class XsrfHeaderMapper : FSharpFunc<Cookie, Tuple<string, string>>
        {
            /// <summary>
            /// Holds no state, so one shared instance serves every call.
            /// </summary>
            internal static readonly XsrfHeaderMapper Instance = new XsrfHeaderMapper();

            internal XsrfHeaderMapper()
            {
            }

            public override Tuple<string, string> Invoke(Cookie c)
            {
                return new Tuple<string, string>("X-XSRF-TOKEN", c.Value);
            }
        }

        [Serializable]
        internal sealed class XsrfCookieMatcher : FSharpFunc<Cookie, bool>
        {
            internal static readonly XsrfCookieMatcher Instance = new XsrfCookieMatcher();

            internal XsrfCookieMatcher()
            {
            }

            public override bool Invoke(Cookie c)
            {
                // This is an ordinal, case-sensitive comparison, so a cookie named "xsrf-token" is
                // not matched.
                return string.Equals(c.Name, "XSRF-TOKEN");
            }
        }
    }
}
