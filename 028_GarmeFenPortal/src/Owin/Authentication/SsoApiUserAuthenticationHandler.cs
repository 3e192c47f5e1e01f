/*
 * When the SsoUsingApiUser switch is enabled, authenticates an API user from a protected per-page
 * cookie or, failing that, from a bearer token in the query string. A token that authenticates is
 * protected and written back as that cookie, so later requests on the same page need no token.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Cookies;
using Microsoft.Owin.Security.Infrastructure;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.ApiIntegration;
using Pelvazo.Text;

namespace GarmeFen.Portal.Owin.Authentication
{
    internal class SsoApiUserAuthenticationHandler : AuthenticationHandler<SsoApiUserAuthenticationOptions>
    {
        private readonly IApiUserAuthenticator _apiUserAuthenticator;
        private readonly IOwinPaths _paths;

        public SsoApiUserAuthenticationHandler(IApiUserAuthenticator apiUserAuthenticator, IOwinPaths paths)
        {
            _apiUserAuthenticator = apiUserAuthenticator;
            _paths = paths;
        }

        protected override Task<AuthenticationTicket> AuthenticateCoreAsync()
        {
            if (!CoreSwitch.SsoUsingApiUser.Enabled) return Task.FromResult<AuthenticationTicket>(null);

            // The cookie is tried first; the bearer token is read only when the cookie yields no
            // ticket.
            return Task.FromResult(TicketFromCookie() ?? TicketFromBearerToken());
        }

        private AuthenticationTicket TicketFromCookie()
        {
            AuthenticationTicket ticket = null;

            // Paths that allow anonymous access never read the cookie. A cookie that fails to
            // decrypt only logs a warning and leaves the ticket null.
            if (!_paths.IsAnonymousAllowed(Context))
            {
                var unprotectedCookieText = Options.CookieManager.GetRequestCookie(Context, PerPageCookieName);
                if (unprotectedCookieText.IsNotEmptyOrWhiteSpace())
                {
                    ticket = Options.TicketDataFormat.Unprotect(unprotectedCookieText);
                    if (ticket == null)
                    {
                        Log.Warning("Request had sso-api-user cookie, but the value could not be decrypted");
                    }
                }
            }

            return ticket;
        }

        private AuthenticationTicket TicketFromBearerToken()
        {
            AuthenticationTicket ticket = null;

            if (_paths.AllowsApiUserAuthentication(Context))
            {
                var bearerToken = Context.Request.Query["bearer"];
                if (bearerToken != null)
                {
                    // The audience is the request URL up to its path, without the query string, so
                    // the token must name that exact page URL. AuthenticateJwtToken throws on
                    // failure rather than returning null.
                    var audience = Context.Request.Uri.GetLeftPart(UriPartial.Path);
                    ticket = _apiUserAuthenticator.AuthenticateJwtToken(bearerToken, Options.AuthenticationType, audience);
                    if (ticket?.Identity != null)
                    {
                        var unprotectedCookieText = Options.TicketDataFormat.Protect(ticket);
                        Options.CookieManager.AppendResponseCookie(Context, PerPageCookieName, unprotectedCookieText, new CookieOptions());
                    }
                }
            }

            return ticket;
        }

        /// <summary>
        /// Including the current page key gives each page its own cookie.
        /// </summary>
        public static string PerPageCookieName => $"{PageKey.Current}-sso-api-user";
    }
}
