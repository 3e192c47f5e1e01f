/*
 * Builds the OWIN middleware that runs OpenID Connect sign-in against a given authority, wiring
 * three notification handlers into the options. On a validated token, a short "name" claim is
 * promoted to the standard name claim, the claims are checked, and the raw id token is kept as an
 * "open-id-token" claim. On a logout redirect, that stored token is sent back as the id token
 * hint. On an authentication failure whose message carries the missing-nonce code, the request is
 * either re-challenged or passed on, depending on a portal switch.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.Owin;
using Microsoft.Owin.Host.SystemWeb;
using Microsoft.Owin.Security.Notifications;
using Microsoft.Owin.Security.OpenIdConnect;
using Serilog;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Owin.Authentication
{
	[SingleInstance(As = new[] { typeof(ICommonOpenIdMiddlewareFactory) })]
	public class CommonOpenIdMiddlewareFactory : ICommonOpenIdMiddlewareFactory
	{
		private readonly ISecurityConfiguration _securityConfiguration;
		private readonly IClaimsValidator _claimsValidator;
		private readonly ILogger _log;
		private readonly IAbsoluteUrlResolver _absoluteUrlResolver;

		public CommonOpenIdMiddlewareFactory(
			ISecurityConfiguration securityConfiguration,
			IClaimsValidator claimsValidator,
			ILogger log,
			IAbsoluteUrlResolver absoluteUrlResolver)
		{
			_securityConfiguration = securityConfiguration;
			_claimsValidator = claimsValidator;
			_log = log;
			_absoluteUrlResolver = absoluteUrlResolver;
		}

		public OwinMiddleware Create(global::Owin.IAppBuilder app, OwinMiddleware next, string authority)
		{
			// The OpenID Connect middleware is nested inside OpenIdErrorHandlingMiddleware, so the
			// error handler receives the request first.
			return
				new OpenIdErrorHandlingMiddleware(
					new WafSafeOpenIdConnectAuthenticationMiddleware(next,app, CreateOptions(authority)), _log);
		}

		private OpenIdConnectAuthenticationOptions CreateOptions(string authority)
		{
			// AuthenticationType must stay "ApplicationCookie", because HandleMissingNonce
			// challenges that same type to restart sign-in. RedirectUri and CallbackPath come from
			// the same resolved AuthCallback URL, so the path the provider posts back to is the
			// one this middleware listens on. UseTokenLifetime false keeps the session lifetime
			// from following the token's expiry.
			return new OpenIdConnectAuthenticationOptions
			{
				ClientId = _securityConfiguration.OpenIdConnectClientId,
				Authority = authority,
				AuthenticationType = "ApplicationCookie",
				UseTokenLifetime = false,
				Notifications = new OpenIdConnectAuthenticationNotifications {
					SecurityTokenValidated = ValidateClaim,
					RedirectToIdentityProvider = notification => RedirectToIdentityProviderHandler(notification, authority),
					AuthenticationFailed = AuthenticationFailedHandler
				},
				Scope = "openid profile email",
				RedirectUri = _absoluteUrlResolver.Action("AuthCallback", "User"),
				CallbackPath = PathString.FromUriComponent(new Uri(_absoluteUrlResolver.Action("AuthCallback", "User"))),
				PostLogoutRedirectUri = _absoluteUrlResolver.Action("Login", "User"),
				CookieManager = new SystemWebChunkingCookieManager()
			};

		}
		
		private Task ValidateClaim(SecurityTokenValidatedNotification<OpenIdConnectMessage, OpenIdConnectAuthenticationOptions> notification)
		{
			// A name claim is added only when none exists. It is built from the "name" claim's
			// value, value type and issuer, and the "name" claim is removed first so the value is
			// not duplicated.
			if (notification.AuthenticationTicket.Identity.Claims.None(claim => claim.Type == ClaimTypes.Name))
			{
				var nameClaim = notification.AuthenticationTicket.Identity.Claims.FirstOrDefault(claim => claim.Type == "name");
				if (nameClaim != null)
				{
					notification.AuthenticationTicket.Identity.RemoveClaim(nameClaim);
					notification.AuthenticationTicket.Identity.AddClaim(new Claim(ClaimTypes.Name, nameClaim.Value, nameClaim.ValueType, nameClaim.Issuer));
				}	
			}

			_claimsValidator.ValidateClaims(notification.OwinContext, notification.AuthenticationTicket.Identity, ClaimTypes.NameIdentifier, "http://schemas.garmefen.com/2018/6/security/UniqueIdentifier");
            // Stored so that RedirectToIdentityProviderHandler can read it back from the signed-in
            // user at logout.
            notification.AuthenticationTicket.Identity.AddClaim(new Claim("open-id-token",notification.ProtocolMessage.IdToken));
			return Task.CompletedTask;
		}

		private static Task RedirectToIdentityProviderHandler(
			RedirectToIdentityProviderNotification<OpenIdConnectMessage, OpenIdConnectAuthenticationOptions> notification, string authority)
		{
			if (notification.ProtocolMessage.RequestType == OpenIdConnectRequestType.Logout)
			{
				// When the user carries no stored token, the hint is left unset and the logout
				// request goes out without it.
				var idToken = notification.OwinContext.Authentication.User.FindFirst("open-id-token")?.Value;
				if (idToken != null)
				{
					notification.ProtocolMessage.IdTokenHint = idToken;
				}
			}
			else
			{
				// Every request other than logout gets a WWW-Authenticate header pointing at the
				// authority.
				notification.Response.Headers.Set("WWW-Authenticate", $"authorization_uri=\"{authority}\"");
			}
			
			return Task.CompletedTask;
		}

		private static Task AuthenticationFailedHandler(
			AuthenticationFailedNotification<OpenIdConnectMessage, OpenIdConnectAuthenticationOptions> notification)
		{
			HandleMissingNonce(notification);
			return Task.CompletedTask;
		}

		// Returns true only when the exception message contains the missing-nonce code; any other
		// failure is left untouched for default processing.
		internal static bool HandleMissingNonce(
			AuthenticationFailedNotification<OpenIdConnectMessage, OpenIdConnectAuthenticationOptions> notification)
		{
			if(notification.Exception.Message.Contains("IDX21323"))
			{
				if (PortalSwitch.ChallengeOnMissingNonce.Enabled)
				{
					Log.Information("Found error IDX21323 (missing nonce) in authentication exception - re-challenging");
					// HandleResponse stops the default failure handling. The challenge to
					// "ApplicationCookie" then sends the user through sign-in again.
					notification.HandleResponse();
					notification.OwinContext.Authentication.Challenge("ApplicationCookie");
				}
				else
				{
					Log.Information(notification.Exception, "Found error IDX21323 in authentication exception - skipping to next middleware");
					// With the switch off, the failure is logged and the request continues down
					// the pipeline without a signed-in user.
					notification.SkipToNextMiddleware();
				}

				return true;
			}

			return false;
		}
	}
}
