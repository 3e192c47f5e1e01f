/*
 * Adapts the shared claims authentication base to an Azure AD B2C setup over OWIN. Unauthenticated
 * Web API calls get an OAuth challenge. Logout signs out of both the OpenID Connect scheme and the
 * application cookie. Password reset issues a challenge against the configured B2C reset policy.
 */
using Autofac.AttributeExtensions;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Helpers.Authentication
{
	internal class AzureB2CAuthentication : ClaimsAuthentication
	{
		public AzureB2CAuthentication(
			ISecurityConfiguration securityConfiguration,
			IAuthenticationManager authenticationManager)
			: base(securityConfiguration, authenticationManager) { }

		public override bool CanHandleWebApiUnauthenticated => true;

		public override void HandleWebApiUnauthenticated(
			IOwinContext context)
			=> context.Authentication.Challenge("OAuth");

		public override void Logout()
		{
			var authenticationProperties = new AuthenticationProperties()
			{
				RedirectUri = SecurityConfiguration.OpenIdConnectRedirectUri
			};

			// Both authentication types are signed out in one call so the local cookie and the
			// OpenID Connect session end together, with the redirect URI carried in the
			// properties.
			AuthenticationManager.SignOut(authenticationProperties,
				AuthenticationProtocol.OpenIdConnect.ToString(),
				"ApplicationCookie");
		}

		public override void Logout(
			string redirectUrl)
		{
			var authenticationProperties = new AuthenticationProperties()
			{
				RedirectUri = redirectUrl
			};

			AuthenticationManager.SignOut(authenticationProperties,
				AuthenticationProtocol.OpenIdConnect.ToString(),
				"ApplicationCookie");
		}

		public override bool CanResetPassword => true;

		public override void ResetPassword()
		{
			var passwordResetProperties = new AuthenticationProperties() { RedirectUri = SecurityConfiguration.OpenIdConnectRedirectUri };
			// The reset policy name is used as the authentication type of the challenge, so it
			// must match the name under which a middleware is registered.
			AuthenticationManager.Challenge(passwordResetProperties, SecurityConfiguration.AzureAdB2CPasswordResetPolicy);
		}
	}
}
