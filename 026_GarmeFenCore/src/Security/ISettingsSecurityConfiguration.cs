/*
 * Has the same member set as ISecurityConfiguration: a Save call that takes a whole
 * SecurityConfiguration, and read-only authentication settings for Active Directory,
 * WS-Federation, OpenID Connect, Azure AD B2C, Graph API and Okta. Changing one interface without
 * the other leaves the two contracts out of step.
 */
namespace GarmeFen.Core.Security
{
	public interface ISettingsSecurityConfiguration
	{
		void Save(SecurityConfiguration configuration);

		AuthenticationProtocol AuthenticationProtocol { get; }
		string ActiveDirectoryPrincipalContextContainer { get; }
		string WSFederationAuthenticationProvider { get; }
		string WSFederationWTRealm { get; }
		string OpenIdConnectClientId { get; }
		string OpenIdConnectIssuerUrl { get; }
		string OpenIdConnectTenant { get; }
		bool UseLegacyAzureGraph { get; }
		string OpenIdConnectAppKey { get; }
		string OpenIdConnectRedirectUri { get; }
		string AzureAdB2CSignInPolicy { get; }
		string AzureAdB2CPasswordResetPolicy { get; }
		string AzureAdB2CIdTokenHintSharedKey { get; }
		string GraphApiAppId { get; }
		string GraphApiAppKey { get; }
		bool AllowGuestUser { get; }
		string OktaApiKey { get; }
		int OktaSearchLimit { get; }
	}
}
