/*
 * Implements the security configuration over the SecurityProviderSettings entry of the system
 * settings. Every property goes through Current, which reads the settings' Value again on each
 * access, and Save hands a whole SecurityConfiguration to the settings store to write.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// The security configuration kept in the system settings (SecurityProviderSettings); each read
    /// reflects the stored settings, and Save writes them back.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISecurityConfiguration) })]
    public class SettingsSecurityConfiguration : ISecurityConfiguration
    {
        private readonly SecurityProviderSettings _settings;
        private readonly ISystemSettingsStore _store;

        public SettingsSecurityConfiguration(SecurityProviderSettings settings, ISystemSettingsStore store)
        {
            _settings = settings;
            _store = store;
        }

        // Each property reads Current on its own, so two property reads on either side of a Save
        // can mix the old and new configurations.
        private SecurityConfiguration Current => _settings.Value;

        // Save stores the whole configuration object as the setting's value, so a caller changing
        // one field must pass a configuration that also holds all the others.
        public void Save(SecurityConfiguration configuration) =>
            _store.ChangeSettings(writer => writer.Set(_settings, configuration));

        public AuthenticationProtocol AuthenticationProtocol => Current.AuthenticationProtocol;
        public string ActiveDirectoryPrincipalContextContainer => Current.ActiveDirectoryPrincipalContextContainer;
        public string WSFederationAuthenticationProvider => Current.WSFederationAuthenticationProvider;
        public string WSFederationWTRealm => Current.WSFederationWTRealm;
        public string OpenIdConnectClientId => Current.OpenIdConnectClientId;
        public string OpenIdConnectIssuerUrl => Current.OpenIdConnectIssuerUrl;
        public string OpenIdConnectTenant => Current.OpenIdConnectTenant;
        public bool UseLegacyAzureGraph => Current.UseLegacyAzureGraph;
        public string OpenIdConnectAppKey => Current.OpenIdConnectAppKey;
        public string OpenIdConnectRedirectUri => Current.OpenIdConnectRedirectUri;
        public string AzureAdB2CSignInPolicy => Current.AzureAdB2CSignInPolicy;
        public string AzureAdB2CPasswordResetPolicy => Current.AzureAdB2CPasswordResetPolicy;
        public string AzureAdB2CIdTokenHintSharedKey => Current.AzureAdB2CIdTokenHintSharedKey;
        public string GraphApiAppId => Current.GraphApiAppId;
        public string GraphApiAppKey => Current.GraphApiAppKey;
        public bool AllowGuestUser => Current.AllowGuestUser;
        public string OktaApiKey => Current.OktaApiKey;
        public int OktaSearchLimit => Current.OktaSearchLimit;
    }
}
