using System;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Helpers.Authentication
{
    internal class AuthenticationMechanismProvider : IAuthenticationMechanismProvider
    {
        private WindowsAuthentication _windowsAuth;
        private ClaimsAuthentication _claimsAuth;
        private AzureB2CAuthentication _azureB2CAuth;
        private ISecurityConfiguration _securityConfiguration;

        public AuthenticationMechanismProvider(
            WindowsAuthentication windowsAuth,
            ClaimsAuthentication claimsAuth,
            AzureB2CAuthentication azureB2CAuth,
            ISecurityConfiguration securityConfiguration)
        {
            _windowsAuth = windowsAuth;
            _claimsAuth = claimsAuth;
            _azureB2CAuth = azureB2CAuth;
            _securityConfiguration = securityConfiguration;
        }

        /// <summary>
        /// Read on every access, so a saved protocol change takes effect without rebuilding this
        /// provider.
        /// </summary>
        public IAuthenticationMechanism AuthenticationMechanism
        {
            get
            {
                IAuthenticationMechanism authenticationMechanism;
                switch (_securityConfiguration.AuthenticationProtocol)
                {
                    case AuthenticationProtocol.CloudAuthentication:
                        authenticationMechanism = _azureB2CAuth;
                        break;
                    case AuthenticationProtocol.WsFederation:
                        authenticationMechanism = _claimsAuth;
                        break;
                    case AuthenticationProtocol.OpenIdConnectAzureAd:
                        authenticationMechanism = _claimsAuth;
                        break;
                    // All of the external identity protocols share the claims mechanism; only
                    // CloudAuthentication uses the B2C one.
                    case AuthenticationProtocol.AzureADB2C:
                        authenticationMechanism =_claimsAuth;
                        break;
                    case AuthenticationProtocol.ProvisionedAzureADB2C:
                        authenticationMechanism =_claimsAuth;
                        break;
                    case AuthenticationProtocol.ActiveDirectory:
                        authenticationMechanism = _windowsAuth;
                        break;
                    // Unknown falls back to Windows authentication; any value added to the
                    // protocol enum later throws until it is mapped here.
                    case AuthenticationProtocol.Unknown:
                        authenticationMechanism = _windowsAuth;
                        break;
                    default:
                        throw new InvalidOperationException("Unknown authentication protocol");
                }

                return authenticationMechanism;
            }
        }
    }
}
