/*
 * Builds the Azure AD B2C request pipeline as three nested middlewares. An outer error handler
 * wraps an OpenID Connect sign-in middleware that issues the "ApplicationCookie" identity, which
 * wraps a bearer-token middleware for API calls, and next runs after them. Both protocols take
 * their metadata address from the same tenant and sign-in policy through AuthorityUri. Bearer
 * tokens are checked against keys fetched by the nested key provider. The notification handlers
 * switch the issuer address to the reset policy when asked, add id_token hints and the callback
 * URL to the state, and turn a forgot-password error into a new challenge.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Web;
using Autofac.AttributeExtensions;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin;
using Microsoft.Owin.Host.SystemWeb;
using Microsoft.Owin.Infrastructure;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Jwt;
using Microsoft.Owin.Security.Notifications;
using Microsoft.Owin.Security.OAuth;
using Microsoft.Owin.Security.OpenIdConnect;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Text;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Owin.Authentication
{
    [SingleInstance(As = new[] { typeof(IAuthenticationMiddlewareFactory) })]
    public class AzureAdB2CMiddlewareFactory : IAuthenticationMiddlewareFactory, IDynamicMiddlewareFactory
    {
        private readonly ISecurityConfiguration _securityConfiguration;
        private readonly IAbsoluteUrlResolver _absoluteUrlResolver;
        private readonly IOwinPaths _owinPaths;
        private readonly TenantAlias _tenantAlias;
        private readonly ILogger _log;

        // Key appended to the OpenID state in RedirectToIdentityProvider, followed by the callback
        // URL.
        private const string BILoginUrlKey = "BI_LoginUrl";
        // Authentication type shared by the bearer options and the identities that their token
        // validation creates.
        internal const string OAuthAuthenticationType = "OAuth";

        public AzureAdB2CMiddlewareFactory(
            ISecurityConfiguration securityConfiguration,
            IAbsoluteUrlResolver absoluteUrlResolver,
            IOwinPaths owinPaths,
            TenantAlias tenantAlias,
            ILogger log)
        {
            _securityConfiguration = securityConfiguration;
            _absoluteUrlResolver = absoluteUrlResolver;
            _owinPaths = owinPaths;
            _tenantAlias = tenantAlias;
            _log = log;
        }

        public AuthenticationProtocol Protocol => AuthenticationProtocol.AzureAdB2C;

        // Nesting order matters: the error handler is outermost so protocol exceptions from
        // sign-in reach it, the OpenID Connect middleware is invoked before the bearer middleware,
        // and next comes last. Options are built on each Create call, so each call also makes a
        // new key provider.
        public OwinMiddleware Create(global::Owin.IAppBuilder app, OwinMiddleware next)
        {            
            return new OpenIdErrorHandlingMiddleware(
                new WafSafeOpenIdConnectAuthenticationMiddleware(
                    new ApiOAuthBearerAuthenticationMiddleware(next, _owinPaths, app, OAuthOptions()),
                    app, SignInOptions()),
                _log);
        }

        // Bearer tokens must name the client id as audience. Their name claim is the object
        // identifier, the same claim ValidateClaims requires. The valid issuer and signing keys
        // come from the sign-in policy's metadata document through
        // OpenIdConnectSecurityKeyProvider.
        private OAuthBearerAuthenticationOptions OAuthOptions()
        {
            return new OAuthBearerAuthenticationOptions
            {
                AuthenticationType = OAuthAuthenticationType,
                AccessTokenFormat = new JwtFormat(
                    new TokenValidationParameters
                    {
                        ValidateAudience   = true,
                        ValidAudience      = _securityConfiguration.OpenIdConnectClientId,
                        AuthenticationType = OAuthAuthenticationType,
                        NameClaimType      = "http://schemas.microsoft.com/identity/claims/objectidentifier",
                    },
                    new OpenIdConnectSecurityKeyProvider(AuthorityUri(_securityConfiguration.OpenIdConnectTenant,
                                                                      _securityConfiguration.AzureAdB2CSignInPolicy))
                ),
                Provider = new OAuthBearerAuthenticationProvider()
            };
        }

        private OpenIdConnectAuthenticationOptions SignInOptions() =>
            new OpenIdConnectAuthenticationOptions
            {
                RedirectUri            = _securityConfiguration.OpenIdConnectRedirectUri,
                MetadataAddress        = AuthorityUri(_securityConfiguration.OpenIdConnectTenant, _securityConfiguration.AzureAdB2CSignInPolicy),
                ClientId               = _securityConfiguration.OpenIdConnectClientId,
                Authority              = AuthorityUri(_securityConfiguration.OpenIdConnectTenant, _securityConfiguration.AzureAdB2CSignInPolicy),
                AuthenticationType     = "ApplicationCookie",
                UseTokenLifetime       = false,
                PostLogoutRedirectUri  = _absoluteUrlResolver.Action("Login", "User"),
                CallbackPath           = PathString.FromUriComponent(new Uri(CallbackUrl)),
                Notifications = new OpenIdConnectAuthenticationNotifications
                {
                    RedirectToIdentityProvider = RedirectToIdentityProvider,
                    AuthenticationFailed       = AuthenticationFailed,
                    SecurityTokenValidated     = ValidateClaims
                },
                CookieManager          = new SystemWebChunkingCookieManager()
            };

        // Runs after the id token has been validated and throws MissingClaimException when the
        // object identifier claim is absent. Otherwise it stores the raw id token as
        // "open-id-token" so that logout can send it back as a hint. It copies the object
        // identifier into the unique identifier claim only when the token carried none, so a value
        // already supplied wins.
        private static Task ValidateClaims(SecurityTokenValidatedNotification<OpenIdConnectMessage, OpenIdConnectAuthenticationOptions> context)
        {
            var objectIdClaim = context.AuthenticationTicket.Identity.FindFirst("http://schemas.microsoft.com/identity/claims/objectidentifier");
                
            if (objectIdClaim == null)
            {
                throw new MissingClaimException(null, "http://schemas.microsoft.com/identity/claims/objectidentifier");
            }

            context.AuthenticationTicket.Identity.AddClaim(new Claim("open-id-token", context.ProtocolMessage.IdToken));
            if (!context.AuthenticationTicket.Identity.HasClaim(c => c.Type == "http://schemas.garmefen.com/2018/6/security/UniqueIdentifier"))
            {
                context.AuthenticationTicket.Identity.AddClaim(new Claim("http://schemas.garmefen.com/2018/6/security/UniqueIdentifier", objectIdClaim.Value));
            }
            return Task.CompletedTask;
        }

        private static string AuthorityUri(string openIdConnectTenant, string policy) => 
            $"https://{TenantName(openIdConnectTenant)}.b2clogin.com/{openIdConnectTenant}/v2.0/.well-known/openid-configuration?p={policy}";

        // Takes the text before the first dot, so mytenant.onmicrosoft.com gives mytenant; a
        // tenant value without any dot is used whole.
        private static string TenantName(string openIdConnectTenant) => 
            openIdConnectTenant.Split('.').FirstOrDefault()
            ?? throw new InvalidOperationException("Missing tenant name for tenant " + openIdConnectTenant);

        // Called before every redirect to the identity provider, for sign-in and logout requests
        // alike.
        private Task RedirectToIdentityProvider(
            RedirectToIdentityProviderNotification<OpenIdConnectMessage, OpenIdConnectAuthenticationOptions> notification)
        {
            // The flag exists only when AuthenticationFailed set it earlier in this same request
            // before challenging again. Otherwise Get returns the enum's default, SignIn, and the
            // sign-in policy stays in the address.
            if (notification.OwinContext.Get<PolicyType>("PolicyType") == PolicyType.ResetPassword)
            {
                // Replace is case-sensitive, so the address changes only where the sign-in policy
                // appears in lowercase, for example /b2c_1_signin/ becoming /b2c_1_reset/.
                notification.ProtocolMessage.IssuerAddress = notification.ProtocolMessage.IssuerAddress.Replace(
                    _securityConfiguration.AzureAdB2CSignInPolicy.ToLowerInvariant(),
                    _securityConfiguration.AzureAdB2CPasswordResetPolicy.ToLowerInvariant());
            }

            if (notification.ProtocolMessage.RequestType == OpenIdConnectRequestType.Authentication)
            {
                // The self-made hint is added only to authentication requests, and only when a
                // shared key is configured.
                if (_securityConfiguration.AzureAdB2CIdTokenHintSharedKey.IsNotEmpty())
                {
                    notification.ProtocolMessage.SetParameter("id_token_hint", IdTokenHint());
                }
            }
            else if (notification.ProtocolMessage.RequestType == OpenIdConnectRequestType.Logout)
            {
                // The id token stored by ValidateClaims is sent back on logout; a user without
                // that claim logs out with no hint.
                string userIdToken = notification.OwinContext.Authentication.User.FindFirst("open-id-token")?.Value;
                if (userIdToken != null)
                {
                    notification.ProtocolMessage.IdTokenHint = userIdToken;
                }
            }

            notification.ProtocolMessage.State = notification.ProtocolMessage.State + "&" + BILoginUrlKey + "=" + CallbackUrl;
            return Task.CompletedTask;
        }

        // Builds a JWT signed with HMAC-SHA256 over the UTF-8 bytes of the shared key. It carries
        // the tenant alias as its only claim, uses the OpenID tenant as audience and is valid for
        // one minute from now, so it must be used at once.
        private string IdTokenHint()
        {
            var handler = new JwtSecurityTokenHandler();

            var token = new JwtSecurityToken(
                "https://garmefen.com",
                _securityConfiguration.OpenIdConnectTenant, new[] { new Claim("tenantAlias", _tenantAlias.Value) },
                DateTime.Now,
                DateTime.Now.AddMinutes(1),
                new SigningCredentials(new SymmetricSecurityKey(System.Text.Encoding.UTF8.GetBytes(_securityConfiguration.AzureAdB2CIdTokenHintSharedKey)), SecurityAlgorithms.HmacSha256)
            );

            return handler.WriteToken(token);
        }
        
        // First lets the common factory deal with a missing nonce; if that reports the case
        // handled, nothing else is done here.
        private Task AuthenticationFailed(AuthenticationFailedNotification<OpenIdConnectMessage, OpenIdConnectAuthenticationOptions> notification)
        {
            if (CommonOpenIdMiddlewareFactory.HandleMissingNonce(notification))
            {
                return Task.CompletedTask;
            }

            // HandleResponse stops the middleware's own failure processing, so the redirect or
            // challenge below decides the response.
            notification.HandleResponse();
            // B2C reports forgot-password through the error description. The reset flag is set and
            // a new challenge is issued, and RedirectToIdentityProvider then reads the flag within
            // this request and points the redirect at the reset policy.
            if (notification.ProtocolMessage.ErrorDescription != null &&
                notification.ProtocolMessage.ErrorDescription.Contains(B2CErrorCodes.ForgotPassword))
            {
                // This method is invoked for every redirect to 
                // identity provider from the sign in page. For password reset the PolicyType is set in a
                // per-request OWIN context item by ResetPassword but will not be set for the default sign in.
                notification.OwinContext.Set("PolicyType", PolicyType.ResetPassword);
                notification.OwinContext.Authentication.Challenge("ApplicationCookie");
            }
            else
            {
                // Any other failure sends the user back to the login page.
                notification.Response.Redirect(_absoluteUrlResolver.Action("Login", "User"));
            }
            return Task.CompletedTask;
        }

        // Resolved on each use rather than stored, so the CallbackPath, the state value and the
        // sign-in options use the same resolver output.
        private string CallbackUrl => _absoluteUrlResolver.Action("AuthCallback", "User");

        // Only ResetPassword is compared in the code; SignIn is what a request without the flag
        // yields.
        private enum PolicyType
        {
            SignIn,
            ResetPassword,
        }

        // Supplies the bearer-token middleware to ApiAuthenticationMiddleware, built from the same
        // next, app builder and options given to the constructor.
        private class ApiOAuthBearerAuthenticationMiddleware : ApiAuthenticationMiddleware
        {
            private readonly global::Owin.IAppBuilder _app;
            private readonly OAuthBearerAuthenticationOptions _options;
                
            public ApiOAuthBearerAuthenticationMiddleware(
                OwinMiddleware next, IOwinPaths owinPaths, global::Owin.IAppBuilder app,
                OAuthBearerAuthenticationOptions options)
                : base(next, owinPaths)
            {
                _app = app;
                _options = options;
            }
            protected override OwinMiddleware CreateAuthenticationMiddleware() =>
                new OAuthBearerAuthenticationMiddleware(Next, _app, _options);
        }
        
        // Gives JwtFormat the issuer and signing keys from the B2C metadata document. Each read of
        // Issuer or SecurityKeys first refreshes both values from the ConfigurationManager under
        // the write lock, then returns the stored value under the read lock. The manager caches
        // the document between refreshes.
        private class OpenIdConnectSecurityKeyProvider : IIssuerSecurityKeyProvider
        {
            private readonly ConfigurationManager<OpenIdConnectConfiguration> _configManager;
            private string? _issuer;
            private ICollection<SecurityKey>? _keys;
            private readonly System.Threading.ReaderWriterLockSlim _syncLock = new System.Threading.ReaderWriterLockSlim();

            public OpenIdConnectSecurityKeyProvider(string metadataEndpoint)
            {
                _configManager = new ConfigurationManager<OpenIdConnectConfiguration>(metadataEndpoint, new OpenIdConnectConfigurationRetriever());
            }

            public string Issuer
            {
                get
                {
                    RetrieveMetadata(System.Threading.CancellationToken.None);
                    _syncLock.EnterReadLock();
                    try
                    {
                        return _issuer;
                    }
                    finally
                    {
                        _syncLock.ExitReadLock();
                    }
                }
            }

            public IEnumerable<SecurityKey> SecurityKeys
            {
                get
                {
                    RetrieveMetadata(System.Threading.CancellationToken.None);
                    _syncLock.EnterReadLock();
                    try
                    {
                        return _keys;
                    }
                    finally
                    {
                        _syncLock.ExitReadLock();
                    }
                }
            }

            [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(_issuer))]
            [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(_keys))]
            private void RetrieveMetadata(System.Threading.CancellationToken cancellationToken)
            {
                _syncLock.EnterWriteLock();
                try
                {
                    // Blocks on the asynchronous fetch because the properties are synchronous; if
                    // the fetch throws, the exception leaves the previous issuer and keys
                    // unchanged.
                    var result = _configManager.GetConfigurationAsync(cancellationToken).Result;
                    _issuer = result.Issuer;
                    _keys = result.SigningKeys;
                }
                finally
                {
                    _syncLock.ExitWriteLock();
                }
            }
        }
    }
}
