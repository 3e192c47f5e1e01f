// Stand-in for Microsoft.Owin.Security.OpenIdConnect (the package can't be had here), written from the callers. The
// identity provider is outside this machine, so this is a plain stand-in: a 401 challenge (or a sign-out) for its
// authentication type becomes the redirect to the provider's authorize (or end-session) address, built as an
// OpenIdConnectMessage that the application's RedirectToIdentityProvider notification may change, with a nonce
// cookie under GetNonceKey. Answers coming back on the callback path are not read (no provider answers here).
using System;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin.Infrastructure;
using Microsoft.Owin.Logging;
using Microsoft.Owin.Security.Infrastructure;
using Microsoft.Owin.Security.Notifications;

namespace Microsoft.Owin.Security.OpenIdConnect
{
    public static class OpenIdConnectAuthenticationDefaults
    {
        public const string AuthenticationType = "OpenIdConnect";
        public const string Caption = "OpenIdConnect";
    }

    public class OpenIdConnectAuthenticationOptions : AuthenticationOptions
    {
        public OpenIdConnectAuthenticationOptions() : this(OpenIdConnectAuthenticationDefaults.AuthenticationType)
        {
        }

        public OpenIdConnectAuthenticationOptions(string authenticationType) : base(authenticationType)
        {
            Caption = OpenIdConnectAuthenticationDefaults.Caption;
            ResponseType = OpenIdConnectResponseType.CodeIdToken;
            Scope = OpenIdConnectScope.OpenIdProfile;
            TokenValidationParameters = new TokenValidationParameters();
            UseTokenLifetime = true;
            Notifications = new OpenIdConnectAuthenticationNotifications();
            CookieManager = new CookieManager();
        }

        public string Caption
        {
            get => Description.Caption;
            set => Description.Caption = value;
        }

        public string Authority { get; set; }
        public string MetadataAddress { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string RedirectUri { get; set; }
        public string PostLogoutRedirectUri { get; set; }
        public PathString CallbackPath { get; set; }
        public string ResponseType { get; set; }
        public string ResponseMode { get; set; }
        public string Scope { get; set; }
        public string Resource { get; set; }
        public string SignInAsAuthenticationType { get; set; }
        public bool UseTokenLifetime { get; set; }
        public bool RefreshOnIssuerKeyNotFound { get; set; } = true;
        public bool RedeemCode { get; set; }
        public TimeSpan BackchannelTimeout { get; set; } = TimeSpan.FromMinutes(1);
        public OpenIdConnectConfiguration Configuration { get; set; }
        public TokenValidationParameters TokenValidationParameters { get; set; }
        public OpenIdConnectAuthenticationNotifications Notifications { get; set; }
        public ICookieManager CookieManager { get; set; }
        public ISecureDataFormat<AuthenticationProperties> StateDataFormat { get; set; }
    }

    /// <summary>
    /// Katana's notifications also include AuthorizationCodeReceived, which this stub lacks. Here
    /// only RedirectToIdentityProvider is ever raised; MessageReceived, SecurityTokenReceived,
    /// SecurityTokenValidated and AuthenticationFailed never run.
    /// </summary>
    public class OpenIdConnectAuthenticationNotifications
    {
        public Func<AuthenticationFailedNotification<OpenIdConnectMessage, OpenIdConnectAuthenticationOptions>, Task> AuthenticationFailed { get; set; } = _ => Task.CompletedTask;
        public Func<MessageReceivedNotification<OpenIdConnectMessage, OpenIdConnectAuthenticationOptions>, Task> MessageReceived { get; set; } = _ => Task.CompletedTask;
        public Func<RedirectToIdentityProviderNotification<OpenIdConnectMessage, OpenIdConnectAuthenticationOptions>, Task> RedirectToIdentityProvider { get; set; } = _ => Task.CompletedTask;
        public Func<SecurityTokenReceivedNotification<OpenIdConnectMessage, OpenIdConnectAuthenticationOptions>, Task> SecurityTokenReceived { get; set; } = _ => Task.CompletedTask;
        public Func<SecurityTokenValidatedNotification<OpenIdConnectMessage, OpenIdConnectAuthenticationOptions>, Task> SecurityTokenValidated { get; set; } = _ => Task.CompletedTask;
    }

    public class OpenIdConnectAuthenticationMiddleware : AuthenticationMiddleware<OpenIdConnectAuthenticationOptions>
    {
        private readonly ILogger _logger;

        public OpenIdConnectAuthenticationMiddleware(OwinMiddleware next, global::Owin.IAppBuilder app, OpenIdConnectAuthenticationOptions options) : base(next, options)
        {
            _logger = app.CreateLogger<OpenIdConnectAuthenticationMiddleware>();
            if (string.IsNullOrEmpty(Options.SignInAsAuthenticationType))
                Options.SignInAsAuthenticationType = global::Owin.AppBuilderSecurityExtensions.GetDefaultSignInAsAuthenticationType(app);
            if (Options.StateDataFormat == null)
                Options.StateDataFormat = new DataHandler.PropertiesDataFormat(global::Owin.AppBuilderExtensions.CreateDataProtector(app, typeof(OpenIdConnectAuthenticationMiddleware).FullName, Options.AuthenticationType, "v1"));
        }

        protected override AuthenticationHandler<OpenIdConnectAuthenticationOptions> CreateHandler() => new OpenIdConnectAuthenticationHandler(_logger);
    }

    public class OpenIdConnectAuthenticationHandler : AuthenticationHandler<OpenIdConnectAuthenticationOptions>
    {
        private const string NonceProperty = "N";

        public OpenIdConnectAuthenticationHandler(ILogger logger) => Logger = logger;

        protected ILogger Logger { get; }

        /// <summary>No provider answers here, so no request carries its sign-in.</summary>
        protected override Task<AuthenticationTicket> AuthenticateCoreAsync() => Task.FromResult<AuthenticationTicket>(null);

        /// <summary>
        /// Katana's handler names the nonce cookie after a Base64 SHA-256 hash of the nonce. This
        /// stub puts the nonce itself after the prefix.
        /// </summary>
        protected virtual string GetNonceKey(string nonce) => nonce == null ? null : ".AspNet.OpenIdConnect.Nonce." + nonce;

        protected override async Task ApplyResponseGrantAsync()
        {
            var signout = Helper.LookupSignOut(Options.AuthenticationType, Options.AuthenticationMode);
            if (signout == null) return;

            var message = new OpenIdConnectMessage
            {
                IssuerAddress = EndpointOf("logout"),
                RequestType = OpenIdConnectRequestType.Logout,
                PostLogoutRedirectUri = signout.Properties?.RedirectUri ?? Options.PostLogoutRedirectUri,
            };
            if (await NotifyRedirect(message).ConfigureAwait(false)) return;
            Response.Redirect(message.CreateLogoutRequestUrl());
        }

        protected override async Task ApplyResponseChallengeAsync()
        {
            if (Response.StatusCode != 401) return;
            var challenge = Helper.LookupChallenge(Options.AuthenticationType, Options.AuthenticationMode);
            if (challenge == null) return;

            var properties = challenge.Properties;
            if (string.IsNullOrEmpty(properties.RedirectUri))
                properties.RedirectUri = Request.PathBase + Request.Path + Request.QueryString;

            var message = new OpenIdConnectMessage
            {
                ClientId = Options.ClientId,
                IssuerAddress = EndpointOf("authorize"),
                RedirectUri = Options.RedirectUri,
                RequestType = OpenIdConnectRequestType.Authentication,
                Resource = Options.Resource,
                ResponseType = Options.ResponseType,
                Scope = Options.Scope,
                ResponseMode = Options.ResponseMode,
                Nonce = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N"),
            };
            properties.Dictionary[NonceProperty] = message.Nonce;
            message.State = "OpenIdConnect.AuthenticationProperties=" + Uri.EscapeDataString(Options.StateDataFormat.Protect(properties));

            var nonceKey = GetNonceKey(message.Nonce);
            if (nonceKey != null)
                Options.CookieManager.AppendResponseCookie(Context, nonceKey, "N",
                    new CookieOptions { HttpOnly = true, Secure = Request.IsSecure, Expires = DateTime.UtcNow.AddHours(1) });

            if (await NotifyRedirect(message).ConfigureAwait(false)) return;
            Response.Redirect(message.CreateAuthenticationRequestUrl());
        }

        /// <summary>Runs RedirectToIdentityProvider; true when the application answered the request itself.</summary>
        private async Task<bool> NotifyRedirect(OpenIdConnectMessage message)
        {
            var notification = new RedirectToIdentityProviderNotification<OpenIdConnectMessage, OpenIdConnectAuthenticationOptions>(Context, Options)
            {
                ProtocolMessage = message
            };
            await Options.Notifications.RedirectToIdentityProvider(notification).ConfigureAwait(false);
            return notification.HandledResponse;
        }

        /// <summary>The provider's endpoint: from its configuration when given, else under the authority.</summary>
        private string EndpointOf(string name)
        {
            var configuration = Options.Configuration;
            if (configuration != null)
                return name == "logout" ? configuration.EndSessionEndpoint : configuration.AuthorizationEndpoint;
            // Without a Configuration, this stub builds fixed /oauth2 paths under Authority.
            // Katana instead fetches the provider's metadata from MetadataAddress (or Authority
            // plus /.well-known/openid-configuration) and takes the endpoints from it, using
            // BackchannelTimeout and RefreshOnIssuerKeyNotFound, which go unread here.
            var authority = (Options.Authority ?? "").TrimEnd('/');
            return authority + (name == "logout" ? "/oauth2/logout" : "/oauth2/authorize");
        }
    }
}
