/*
 * Converts security configuration between the server model and a serializable view model used from
 * TypeScript. FromServerModel and ToServerModel copy the listed properties one by one, and both
 * return null for null input. Both pass the Okta search limit through ValidOktaSearchLimit. Any
 * value outside 1 to 200 is replaced with DefaultOktaSearchLimit, so the limit is normalized in
 * whichever direction it travels.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Models
{
	[Serializable]
	[UsedInTypeScript]
	public class SecurityConfigurationViewModel
	{
		/// <summary>
		/// Used whenever an Okta search limit falls outside the accepted range.
		/// </summary>
		public const int DefaultOktaSearchLimit = 10;

		public AuthenticationProtocol AuthenticationProtocol { get; set; }
		public string ActiveDirectoryPrincipalContextContainer { get; set; }
		public string WSFederationAuthenticationProvider { get; set; }
		public string WSFederationWTRealm { get; set; }
		public string OpenIdConnectClientId { get; set; }
		public string OpenIdConnectIssuerUrl { get; set; }
		public string OpenIdConnectTenant { get; set; }
		public bool UseLegacyAzureGraph { get; set; }
		public string OpenIdConnectAppKey { get; set; }
		public string OpenIdConnectRedirectUri { get; set; }
		public string AzureAdB2CSignInPolicy { get; set; }
		public string AzureAdB2CPasswordResetPolicy { get; set; }
		public string AzureAdB2CIdTokenHintSharedKey { get; set; }
		public string GraphApiAppId { get; set; }
		public string GraphApiAppKey { get; set; }
		public string OktaApiKey { get; set; }
		/// <summary>
		/// Kept within 1 to 200 by both conversions: 0 or 500 becomes 10, while 200 stays 200.
		/// </summary>
		public int OktaSearchLimit { get; set; }
		public bool AllowGuestUser { get; set; }

		public static SecurityConfigurationViewModel FromServerModel(SecurityConfiguration securityConfiguration)
		{
			// A missing server configuration yields a null view model rather than one holding
			// defaults, so callers must handle null.
			if (securityConfiguration == null)
			{
				return null;
			}

			// Values are copied unchanged, except the search limit.
			return new SecurityConfigurationViewModel
			{
				AuthenticationProtocol = securityConfiguration.AuthenticationProtocol,
				ActiveDirectoryPrincipalContextContainer = securityConfiguration.ActiveDirectoryPrincipalContextContainer,
				WSFederationAuthenticationProvider = securityConfiguration.WSFederationAuthenticationProvider,
				WSFederationWTRealm = securityConfiguration.WSFederationWTRealm,
				OpenIdConnectClientId = securityConfiguration.OpenIdConnectClientId,
				OpenIdConnectIssuerUrl = securityConfiguration.OpenIdConnectIssuerUrl,
				OpenIdConnectTenant = securityConfiguration.OpenIdConnectTenant, 
				UseLegacyAzureGraph = securityConfiguration.UseLegacyAzureGraph,
				OpenIdConnectAppKey = securityConfiguration.OpenIdConnectAppKey,
				OpenIdConnectRedirectUri = securityConfiguration.OpenIdConnectRedirectUri,
				AzureAdB2CSignInPolicy = securityConfiguration.AzureAdB2CSignInPolicy,
				AzureAdB2CPasswordResetPolicy = securityConfiguration.AzureAdB2CPasswordResetPolicy,
				AzureAdB2CIdTokenHintSharedKey = securityConfiguration.AzureAdB2CIdTokenHintSharedKey,
				GraphApiAppId = securityConfiguration.GraphApiAppId,
				GraphApiAppKey = securityConfiguration.GraphApiAppKey,
				OktaApiKey = securityConfiguration.OktaApiKey,
				OktaSearchLimit = ValidOktaSearchLimit(securityConfiguration.OktaSearchLimit)
					? securityConfiguration.OktaSearchLimit
					: DefaultOktaSearchLimit,
				AllowGuestUser = securityConfiguration.AllowGuestUser
			};
		}

		public static SecurityConfiguration ToServerModel(SecurityConfigurationViewModel model)
		{
			// Likewise, a null view model maps to a null server model.
			if (model == null)
			{
				return null;
			}

			return new SecurityConfiguration
			{
				AuthenticationProtocol = model.AuthenticationProtocol,
				ActiveDirectoryPrincipalContextContainer = model.ActiveDirectoryPrincipalContextContainer,
				WSFederationAuthenticationProvider = model.WSFederationAuthenticationProvider,
				WSFederationWTRealm = model.WSFederationWTRealm,
				OpenIdConnectClientId = model.OpenIdConnectClientId,
				OpenIdConnectIssuerUrl = model.OpenIdConnectIssuerUrl,
				OpenIdConnectTenant = model.OpenIdConnectTenant,
				UseLegacyAzureGraph = model.UseLegacyAzureGraph,
				OpenIdConnectAppKey = model.OpenIdConnectAppKey,
				OpenIdConnectRedirectUri = model.OpenIdConnectRedirectUri,
				AzureAdB2CSignInPolicy = model.AzureAdB2CSignInPolicy,
				AzureAdB2CPasswordResetPolicy = model.AzureAdB2CPasswordResetPolicy,
				AzureAdB2CIdTokenHintSharedKey = model.AzureAdB2CIdTokenHintSharedKey,
				GraphApiAppId = model.GraphApiAppId,
				GraphApiAppKey = model.GraphApiAppKey,
				OktaApiKey = model.OktaApiKey,
				OktaSearchLimit = ValidOktaSearchLimit(model.OktaSearchLimit)
					? model.OktaSearchLimit
					: DefaultOktaSearchLimit,
			};
		}

		/// <summary>
		/// Inclusive range check: 1 and 200 pass, while 0 and 201 fail.
		/// </summary>
		private static bool ValidOktaSearchLimit(int searchLimit)
		{
			return searchLimit >= 1 && searchLimit <= 200;
		}
	}
}
