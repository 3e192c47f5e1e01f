/*
 * Serves the embedded Teams tab page and issues tokens and logouts for it. Authenticate and Logout
 * both check their return URL's scheme, host and port against localhost (local requests only) and
 * the three API service base URLs. Authenticate then signs an HMAC JWT for the signed-in user and
 * hands it back through query parameters on the redirect. Logout ends the session and signs the
 * user out only when the user is authenticated. Session state is disabled for the controller, so
 * logout reaches the session only through the injected Maybe wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Web;
using System.Web.Mvc;
using Controller = System.Web.Mvc.Controller;
using System.Web.SessionState;

using Microsoft.IdentityModel.JsonWebTokens;

using Serilog;

using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Authentication;
using GarmeFen.Portal.Owin.Authentication;
using Pelvazo.Collections;
using Pelvazo.Cryptography;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers;

/// <summary>
/// Controller that serves the Teams tab host page and handles app lifecycle routes.
/// </summary>
// ReSharper disable once SessionStateRequiresReadWriteMode
[SessionState(SessionStateBehavior.Disabled)]
public class TeamsAppController(
    ApiServiceBaseUrl apiServiceBaseUrl,
    ExternalUrl externalUrl,
    ISharedSecureKey sharedSecureKey,
    ISecurityConfiguration securityConfiguration,
    IRequest request,
    Maybe<HttpSessionStateBase> session,
    ISessionIdCookieNameProvider sessionIdCookieNameProvider,
    IAuthenticationMechanism authentication,
    IResponse response,
    ILogger logger)
    : Controller
{
    /// <summary>
    /// Serves the Teams tab host page.
    /// </summary>
    [PelvazoRoute("/", AllowAnonymous = true, EntryPath = true, CanBeEmbedded = true)]
    public ActionResult Index()
    {
        ViewBag.ApiServiceBaseUrl = apiServiceBaseUrl.Value.TrimEnd('/');
        ViewBag.AuthenticationProtocol = securityConfiguration.AuthenticationProtocol.ToString();
        ViewBag.ApplicationType = MicrosoftApplication.TeamsTab.ToString();
        return View();
    }

    /// <summary>
    /// Authenticates the currently authenticated user as a Teams tab token.
    /// </summary>
    [PelvazoRoute("/Authenticate", CanBeEmbedded = true, EntryPath = true)]
    public ActionResult Authenticate(string redirectUri, string nonce, string state)
    {
        // The origin check comes first, so an unlisted return URL gets a plain 400 and never a
        // redirect carrying a token.
        if (!IsValidOrigin(new Uri(redirectUri)))
        {
            logger.Warning("Teams app authentication tried to return to an invalid origin: {RedirectUri}", redirectUri);
            response.StatusCode = 400;
            return Content("Invalid return URL", "text/plain");
        }

        // A null User yields true through the null-coalescing fallback, so both a missing and an
        // unauthenticated user go back with an error instead of a token.
        if (!request.User?.Identity.IsAuthenticated ?? true)
        {
            logger.Debug("Request user not authenticated");
            return Redirect($"{redirectUri}?error=user_not_authenticated");
        }


        // The user id claim is chosen according to the configured authentication protocol, so the
        // token identifies the user in the same form that protocol uses.
        string userId = request.User.Identity.GetUserIdForMicrosoftApp(securityConfiguration.AuthenticationProtocol);


        // Generate token
        string token = JwtToken.Builder()
                               .WithAuthenticationType("IframePopupAuth")
                               .WithHmacSecretKey(sharedSecureKey.StringValue)
                               .HavingUserId(userId)
                               .HavingAudience(MicrosoftApplication.TeamsTab.ToString())
                               .HavingIssuer(externalUrl.ToString())
                               .HavingClaims([ClaimsExtensions.MinimalClaim()])
                               .Generate();
        //nonce is the echo back the nonce from the authenticate call received as param in get call
        return Redirect($"{redirectUri}?nonce={nonce}&state={state}&token={token}");
    }

    [PelvazoRoute(null, AllowAnonymous = true, MicrosoftAppAuth = true)]
    [HttpGet]
    public RedirectResult Logout(string returnUrl)
    {
        // Validate returnUrl is a trusted known origin to prevent open redirect attacks
        if (!IsValidOrigin(new Uri(returnUrl)))
        {
            // The unlisted URL is replaced with a local path instead of being rejected, so logout
            // still completes.
            logger.Warning("Teams app logout tried to return to an invalid origin: {RedirectUri}", returnUrl);
            returnUrl = "/~";
        }
        // When there is no authenticated user, the session is left alone and the method only
        // redirects.
        if (request.User?.Identity.IsAuthenticated ?? false)
        {
            AbandonSession();
            authentication.Logout(returnUrl);
        }
        return Redirect(returnUrl);
    }


    /// <summary>
    /// Checks whether the given origin URI is a known trusted origin.
    /// </summary>
    private bool IsValidOrigin(Uri originUri)
    {
        // Treat localhost as valid for local requests
        if (request.IsLocal && string.Equals(originUri.Host, "localhost", StringComparison.OrdinalIgnoreCase))
        {
            // Localhost counts only when the request itself is local, so a remote request naming
            // localhost falls through to the list check.
            return true;
        }
        List<string> validOrigins =
            new List<ApiServiceModeType> { ApiServiceModeType.Local, ApiServiceModeType.Cloud, ApiServiceModeType.Private }
                .Select(mode => new Uri(apiServiceBaseUrl.BaseUrlForMode(mode)).GetLeftPart(UriPartial.Authority))
                .ToList();

        // Path and query of the candidate are ignored, and case is ignored in the comparison.
        return validOrigins.Contains(originUri.GetLeftPart(UriPartial.Authority), StringComparer.OrdinalIgnoreCase);
    }

    private void AbandonSession()
    {
        // The session is abandoned, and the session-id cookie is then overwritten with an empty
        // value so later requests do not carry the old id.
        session.Do(s => s.Abandon());
        response.Cookies.Add(new HttpCookie(sessionIdCookieNameProvider.SessionIdCookieName, ""));
    }
}
