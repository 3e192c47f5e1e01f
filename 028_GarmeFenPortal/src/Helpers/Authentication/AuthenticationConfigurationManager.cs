using System;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.ServiceBus.Api;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Helpers.Authentication
{
    /// <summary>
    /// A single shared instance exposed only through IAuthenticationConfigurationManager.
    /// </summary>
    [SingleInstance(As = new [] { typeof(IAuthenticationConfigurationManager)})]
    public class AuthenticationConfigurationManager : IAuthenticationConfigurationManager
    {
        private ISecurityConfiguration _configuration;
        private IServiceBus _serviceBus;

        public AuthenticationConfigurationManager(ISecurityConfiguration configuration, IServiceBus serviceBus, IIsInCloudSetting inCloud)
        {
            _configuration = configuration;
            _serviceBus = serviceBus;
            _inCloud = inCloud;
        }

        private readonly IIsInCloudSetting _inCloud;

        public SecurityConfiguration CurrentConfiguration()
        {
            var result = new SecurityConfiguration
            {
                AuthenticationProtocol = _configuration.AuthenticationProtocol,
                ActiveDirectoryPrincipalContextContainer = _configuration.ActiveDirectoryPrincipalContextContainer,
                OpenIdConnectAppKey = _configuration.OpenIdConnectAppKey,
                OpenIdConnectClientId = _configuration.OpenIdConnectClientId,
                OpenIdConnectIssuerUrl = _configuration.OpenIdConnectIssuerUrl,
                OpenIdConnectTenant = _configuration.OpenIdConnectTenant,
                UseLegacyAzureGraph = _configuration.UseLegacyAzureGraph,
                OpenIdConnectRedirectUri = _configuration.OpenIdConnectRedirectUri,
                AzureAdB2CSignInPolicy = _configuration.AzureAdB2CSignInPolicy,
                AzureAdB2CPasswordResetPolicy = _configuration.AzureAdB2CPasswordResetPolicy,
                AzureAdB2CIdTokenHintSharedKey = _configuration.AzureAdB2CIdTokenHintSharedKey,
                GraphApiAppId = _configuration.GraphApiAppId,
                GraphApiAppKey = _configuration.GraphApiAppKey,
                WSFederationAuthenticationProvider = _configuration.WSFederationAuthenticationProvider,
                WSFederationWTRealm = _configuration.WSFederationWTRealm,
                OktaApiKey = _configuration.OktaApiKey,
                OktaSearchLimit = _configuration.OktaSearchLimit,
            };
            // A configuration read back with a NotConfigured protocol is reported as Basic,
            // so callers never see NotConfigured.
            ApplyDefaults(result);
            return result;
        }

        public SecurityConfiguration CreateNewConfiguration()
        {
            var result = new SecurityConfiguration();
            ApplyDefaults(result);
            return result;
        }

        private static void ApplyDefaults(SecurityConfiguration config)
        {
            // Only NotConfigured is replaced; any protocol already set is kept.
            if (config.AuthenticationProtocol == AuthenticationProtocol.NotConfigured)
            {
                // Next login needs to be "full login" which is the most strict verification.
                // if it is `Windows` then someone can click through to next windows resource without further
                // login prompt which is depreciated use for security.
                config.AuthenticationProtocol = AuthenticationProtocol.Basic;
            }
        }

        public void ChangeConfiguration(SecurityConfiguration securityConfiguration)
        {
            if (!IsValidConfiguration(securityConfiguration))
            {
                throw new InvalidOperationException("No authentication protocol specified");
            }
            // Saved first, then broadcast, so listeners that reread settings on the message see
            // the new values.
            _configuration.Save(securityConfiguration);
            _serviceBus.Broadcast(new AuthenticationSettingsChanged());
        }

        // In the cloud a NotConfigured protocol is still accepted; on premises it is rejected.
        private bool IsValidConfiguration(SecurityConfiguration config) => config.AuthenticationProtocol != AuthenticationProtocol.NotConfigured || _inCloud.Value;
    }
}
