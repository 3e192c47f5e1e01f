/*
 * Builds the authentication part of the OWIN pipeline. Configure registers cookie authentication
 * first, then the configured protocol middleware, then API-user, SSO API-user and Microsoft app
 * authentication. After those come the permalink, guest, authenticated-user and user-found
 * middlewares, and finally a marker that puts everything registered so far into the Authenticate
 * stage. Registration order is execution order, so the authenticators set the identity before the
 * later middlewares run. The constructor only stores collaborators, and nothing is wired until
 * Configure is called.
 */
namespace GarmeFen.Portal.Owin.Authentication
{
    using global::Owin;
    using Microsoft.Owin.Extensions;
    using Microsoft.Owin.Host.SystemWeb;
    using Serilog;

    internal class IdentityStartup
    {
        /// <summary>
        /// The WS-Federation factory sets its AuthenticationType to this value, so its sign-ins
        /// land in this cookie; the two values must match.
        /// </summary>
        public const string AuthenticationType = "ApplicationCookie";

        private readonly ILogger _logger;

        private readonly GuestMiddleware _guestMiddleware;

        private readonly EnsureUserAuthenticatedMiddleware _ensureUserAuthenticatedMiddleware;

        private readonly IAuthenticationCookieOptionsProvider _cookieOptions;

        private readonly EnsureUserFoundMiddleware _ensureUserFoundMiddleware;

        private readonly IAuthenticationMiddlewareProvider _authenticationMiddlewareProvider;

        private readonly IOwinPaths _owinPaths;

        private readonly IApiUserAuthenticator _apiUserAuthenticator;

        private readonly IMicrosoftAppUserAuthenticator _microsoftAppUserAuthenticator;

        private readonly AppStartupStatus _appStartupStatus;

        private readonly PermalinkAuthenticationMiddleware _permalinkMiddleware;

        private readonly GarmeFen.Core.ISharedSecureKey _sharedSecureKey;

        public IdentityStartup(
            ILogger logger,
            GuestMiddleware guestMiddleware,
            EnsureUserAuthenticatedMiddleware ensureUserAuthenticatedMiddleware,
            IAuthenticationCookieOptionsProvider cookieOptions,
            EnsureUserFoundMiddleware ensureUserFoundMiddleware,
            IAuthenticationMiddlewareProvider authenticationMiddlewareProvider,
            IOwinPaths owinPaths,
            IApiUserAuthenticator apiUserAuthenticator,
            IMicrosoftAppUserAuthenticator microsoftAppUserAuthenticator,
            AppStartupStatus appStartupStatus,
            PermalinkAuthenticationMiddleware permalinkMiddleware,
            GarmeFen.Core.ISharedSecureKey sharedSecureKey)
        {
            _logger = logger;
            _guestMiddleware = guestMiddleware;
            _ensureUserAuthenticatedMiddleware = ensureUserAuthenticatedMiddleware;
            _cookieOptions = cookieOptions;
            _ensureUserFoundMiddleware = ensureUserFoundMiddleware;
            _authenticationMiddlewareProvider = authenticationMiddlewareProvider;
            _owinPaths = owinPaths;
            _apiUserAuthenticator = apiUserAuthenticator;
            _microsoftAppUserAuthenticator = microsoftAppUserAuthenticator;
            _appStartupStatus = appStartupStatus;
            _permalinkMiddleware = permalinkMiddleware;
            _sharedSecureKey = sharedSecureKey;
        }

        public void Configure(IAppBuilder app)
        {
            // Registered first, so a session cookie from an earlier sign-in is read before any
            // other authenticator runs.
            app.UseCookieAuthentication(_cookieOptions.CookieOptions);

            // Receives the app, the provider of protocol middlewares and the startup status.
            app.Use<DynamicAuthenticationMiddleware>(app, _authenticationMiddlewareProvider, _appStartupStatus);

            app.Use<GarmeFen.Portal.Owin.Authentication.ApiUserAuthenticationMiddleware>(_owinPaths, _apiUserAuthenticator);

            // The SSO middleware gets the shared secure key and the SystemWeb chunking cookie
            // manager, which can split a large cookie across several cookies.
            app.Use<SsoApiUserAuthenticationMiddleware>(new SsoApiUserAuthenticationOptions(_apiUserAuthenticator, new SystemWebChunkingCookieManager(), _sharedSecureKey, _owinPaths));

            app.Use<ConditionalMicrosoftAppAuthenticationMiddleware>(new MicrosoftAppSsoAuthenticationOptions(_microsoftAppUserAuthenticator, _logger), _owinPaths);

            // These four run after every authenticator and in this order; moving one earlier would
            // make it run before the identity it may inspect has been set.
            app.UsePelvazoMiddleware(_permalinkMiddleware);
            app.UsePelvazoMiddleware(_guestMiddleware);
            app.UsePelvazoMiddleware(_ensureUserAuthenticatedMiddleware);
            app.UsePelvazoMiddleware(_ensureUserFoundMiddleware);
            // Under the SystemWeb host, this marks every middleware registered above to run in the
            // IIS Authenticate stage.
            app.UseStageMarker(PipelineStage.Authenticate);
        }
    }
}
