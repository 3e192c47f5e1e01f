/*
 * Picks the authentication mechanism the portal uses by mapping the configured authentication
 * protocol onto one of three injected mechanisms: Azure AD B2C, claims-based or Windows. The
 * protocol is read from the security configuration on every access of the property, not once at
 * construction, so this single shared instance follows configuration changes without being
 * rebuilt.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Helpers.Authentication
{
    [SingleInstance(As = new[] { typeof(IAuthenticationMechanismProvider) })]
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

        // Example: OpenIdConnect, WSFederation, EntraId, Okta and Basic all resolve to the same
        // claims mechanism, while only AzureAdB2C selects the B2C one.
        public IAuthenticationMechanism AuthenticationMechanism
        {
            get
            {
                IAuthenticationMechanism authenticationMechanism;
                switch (_securityConfiguration.AuthenticationProtocol)
                {
                    case AuthenticationProtocol.AzureAdB2C:
                        authenticationMechanism = _azureB2CAuth;
                        break;
                    case AuthenticationProtocol.WSFederation:
                        authenticationMechanism = _claimsAuth;
                        break;
                    case AuthenticationProtocol.OpenIdConnect:
                        authenticationMechanism = _claimsAuth;
                        break;
                    case AuthenticationProtocol.EntraId:
                        authenticationMechanism =_claimsAuth;
                        break;
                    case AuthenticationProtocol.Okta:
                    case AuthenticationProtocol.Basic:
                        authenticationMechanism =_claimsAuth;
                        break;
                    case AuthenticationProtocol.Windows:
                        authenticationMechanism = _windowsAuth;
                        break;
                    // The raw configured value is read here, so NotConfigured can reach this
                    // switch, and it falls back to Windows authentication.
                    case AuthenticationProtocol.NotConfigured:
                        authenticationMechanism = _windowsAuth;
                        break;
                    // Any protocol value without a case above throws on each access instead of
                    // choosing a mechanism.
                    default:
                        throw new InvalidOperationException("Unknown authentication protocol");
                }

                return authenticationMechanism;
            }
        }
    }
}
