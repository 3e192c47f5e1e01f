/*
 * Saves a security configuration through SettingsSecurityConfiguration and checks that it is
 * stored as JSON in the system settings. It then reads the saved values back, with anything that
 * was not set keeping its default.
 */
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class SecurityConfigurationTests
    {
        [Fact]
        public void TheSecurityConfigurationReadsWhatWasSavedInTheSystemSettings()
        {
            var store = new InMemorySystemSettingsStore();
            var configuration = new SettingsSecurityConfiguration(new SecurityProviderSettings(store), store);

            configuration.Save(new SecurityConfiguration { AuthenticationProtocol = AuthenticationProtocol.Okta, OktaSearchLimit = 50 });

            // Save writes the configuration into the store under a single JSON settings key.
            Assert.True(store.Values.ContainsKey("SecurityProviderSettingsJson"));
            Assert.Equal(AuthenticationProtocol.Okta, configuration.AuthenticationProtocol);
            Assert.Equal(50, configuration.OktaSearchLimit);
            // AllowGuestUser was not set in the saved configuration, so it reads back as false.
            Assert.False(configuration.AllowGuestUser);
        }
    }
}
