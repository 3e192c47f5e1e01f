/*
 * Holds one shared CookieAuthenticationOptions instance for the application cookie. It rewrites
 * the cookie name, lifetime and ticket protection whenever authentication settings change on the
 * bus or startup reports Complete. The constructor sets only the authentication type and the
 * cookie manager. The name, expiry and TicketDataFormat stay unset until one of those two events
 * runs UpdateCookieOptions. The same options object is changed in place, so anything holding
 * CookieOptions sees the new values without being rebuilt.
 */
using System;
using System.Diagnostics;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.ServiceBus.Api;
using Pelvazo.Text;
using global::Owin.Security.AesDataProtectorProvider;
using global::Owin.Security.AesDataProtectorProvider.CrypticProviders;
using Microsoft.Owin.Host.SystemWeb;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Cookies;
using Microsoft.Owin.Security.DataHandler;
using Microsoft.Owin.Security.DataProtection;
using Serilog;

namespace GarmeFen.Portal.Owin
{
    [SingleInstance(As = new[] { typeof(IAuthenticationCookieOptionsProvider), typeof(IBusEventListener<IAuthenticationSettingsChanged>), typeof(IAppStartupStatusObserver) })]
    public sealed class AuthenticationCookieOptionsProvider
        : IBusEventListener<IAuthenticationSettingsChanged>, IAppStartupStatusObserver, IAuthenticationCookieOptionsProvider
    {
        private readonly ISecurityConfiguration _securityConfiguration;
        private readonly IProductInformation _productInformation;
        private readonly ISharedSecureKey _secureKey;
        private readonly DatabaseId _databaseId;
        private readonly ILogger _logger;
        // Fixed at 2 and placed last in the cookie name, so changing it renames the cookie and
        // existing cookies under the old name stop matching.
        private readonly int _cookieVersion;

        public AuthenticationCookieOptionsProvider(ISecurityConfiguration securityConfiguration,
                                                   IProductInformation productInformation,
                                                   ISharedSecureKey secureKey,
                                                   DatabaseId databaseId,
                                                   ILogger logger)
        {
            _securityConfiguration = securityConfiguration;
            _productInformation = productInformation;
            _secureKey = secureKey;
            _databaseId = databaseId;
            _logger = logger;
            _cookieVersion = 2;
            
            // SystemWebChunkingCookieManager writes cookies through System.Web and splits large
            // cookies into chunks.
            CookieOptions = new CookieAuthenticationOptions
            {
                AuthenticationType = "ApplicationCookie",
                CookieManager = new SystemWebChunkingCookieManager()
            };
        }

        public CookieAuthenticationOptions CookieOptions { get; }
        
        
        /// <inheritdoc />
        public void Handle(IAuthenticationSettingsChanged busEvent)
        {
            UpdateCookieOptions();
        }

        // Only the Complete status triggers an update; every other startup status is ignored.
        void IAppStartupStatusObserver.OnNext(InitializationStatus status)
        {
            if (status == InitializationStatus.Complete)
            {
                UpdateCookieOptions();
            }
        }

        private void UpdateCookieOptions()
        {
            var protocol = _securityConfiguration.AuthenticationProtocol;

            // Whitespace is stripped from the product name, and a null name becomes empty. For
            // example, "My App", database id value 7, protocol X and version 2 give "MyApp_7_X_2".
            // A different database or protocol therefore yields a different cookie.
            CookieOptions.CookieName = string.Format("{0}_{1}_{2}_{3}", (_productInformation.ProductName ?? "").RemoveAllWhitespace(), _databaseId.Value, protocol, _cookieVersion);
            // Four-hour lifetime; with sliding expiration the cookie middleware renews the expiry
            // while the user stays active.
            CookieOptions.ExpireTimeSpan = TimeSpan.FromHours(4);
            CookieOptions.SlidingExpiration = true;

            // IIS does not support machine key rotation
            // The reason is that given that patterns of app pool start, stop and recycle used on the server (nightly and idle recycle as well as rebooting)
            // using the machine key for protection or token generation would invalidate cookies or JWTs after the secret was changed.
            // Therefore Pelvazo uses SharedSecureKey in generating keys used in protection scheme for Authentication Cookies and JWTs.
            CookieOptions.TicketDataFormat = new TicketDataFormat(CreateDataProtector());
            
            _logger.Debug("Authentication cookie name updated to {CookieName}", CookieOptions.CookieName);
        }

        private IDataProtector CreateDataProtector()
        {
            // A new protector is built from the shared secure key string on every update, so a
            // changed key takes effect at the next settings change or startup.
            var defaultDataProtectorProvider = new AesDataProtectorProvider(
                new Sha512ManagedFactory(),
                new Sha256ManagedFactory(),
                new AesManagedFactory(),
                _secureKey.StringValue);

            return defaultDataProtectorProvider.Create();
        }
    }
}
