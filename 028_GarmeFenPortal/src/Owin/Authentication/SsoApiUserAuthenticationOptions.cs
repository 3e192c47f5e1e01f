/*
 * Holds the settings for SSO API-user authentication under type SsoApiUser: the authenticator, the
 * cookie manager and the path rules. It also provides a ticket format whose AES data protector is
 * keyed by the shared secure key string.
 */
using Microsoft.Owin.Infrastructure;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.DataHandler;
using Microsoft.Owin.Security.DataProtection;
using GarmeFen.Core;
using GarmeFen.Core.ApiIntegration;

namespace GarmeFen.Portal.Owin.Authentication
{
    internal class SsoApiUserAuthenticationOptions: AuthenticationOptions
    {
        private readonly ISharedSecureKey _secureKey;

        public SsoApiUserAuthenticationOptions(IApiUserAuthenticator apiUserAuthenticator, ICookieManager cookieManager, ISharedSecureKey secureKey, IOwinPaths owinPaths) : base("SsoApiUser")
        {
            _secureKey = secureKey;
            ApiUserAuthenticator = apiUserAuthenticator;
            CookieManager = cookieManager;
            OwinPaths = owinPaths;
        }

        public IApiUserAuthenticator ApiUserAuthenticator { get; }
        public ICookieManager CookieManager { get; }
        /// <summary>
        /// Each read builds a new format and protector, and Protect and Unprotect both use a
        /// protector derived from the same key string.
        /// </summary>
        public TicketDataFormat TicketDataFormat => new TicketDataFormat(CreateDataProtector());
        public IOwinPaths OwinPaths { get; }

        private IDataProtector CreateDataProtector()
        {
            // The two hash factories and the AES factory choose the algorithms that the provider
            // applies with the key string.
            return new global::Owin.Security.AesDataProtectorProvider.AesDataProtectorProvider(
                new global::Owin.Security.AesDataProtectorProvider.CrypticProviders.Sha512ManagedFactory(),
                new global::Owin.Security.AesDataProtectorProvider.CrypticProviders.Sha256ManagedFactory(),
                new global::Owin.Security.AesDataProtectorProvider.CrypticProviders.AesManagedFactory(),
                _secureKey.StringValue
            ).Create();
        }
    }
}
