// Stand-in for Microsoft.Owin.Security.WsFederation (the package can't be had here), written from the callers. The
// identity provider is outside this machine, so this is a plain stand-in: a 401 challenge (or a sign-out) for its
// authentication type becomes the redirect to the provider's passive endpoint (wsignin1.0 / wsignout1.0), read from
// the provider's federation metadata (MetadataAddress) unless Configuration is given, built as a WsFederationMessage
// that the application's RedirectToIdentityProvider notification may change. Answers coming back are not read (no
// provider answers here).
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.WsFederation;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin.Logging;
using Microsoft.Owin.Security.Infrastructure;
using Microsoft.Owin.Security.Notifications;

namespace Microsoft.Owin.Security.WsFederation
{
    public static class WsFederationAuthenticationDefaults
    {
        public const string AuthenticationType = "Federation";
        public const string Caption = "WsFederation";
    }

    public class WsFederationAuthenticationOptions : AuthenticationOptions
    {
        public WsFederationAuthenticationOptions() : this(WsFederationAuthenticationDefaults.AuthenticationType)
        {
        }

        public WsFederationAuthenticationOptions(string authenticationType) : base(authenticationType)
        {
            Caption = WsFederationAuthenticationDefaults.Caption;
            TokenValidationParameters = new TokenValidationParameters();
            UseTokenLifetime = true;
            Notifications = new WsFederationAuthenticationNotifications();
        }

        public string Caption
        {
            get => Description.Caption;
            set => Description.Caption = value;
        }

        public string MetadataAddress { get; set; }
        public string Wtrealm { get; set; }
        public string Wreply { get; set; }
        public string SignOutWreply { get; set; }
        public string SignInAsAuthenticationType { get; set; }
        public bool UseTokenLifetime { get; set; }
        public WsFederationConfiguration Configuration { get; set; }
        public IConfigurationManager<WsFederationConfiguration> ConfigurationManager { get; set; }
        public TokenValidationParameters TokenValidationParameters { get; set; }
        public WsFederationAuthenticationNotifications Notifications { get; set; }
        public ISecureDataFormat<AuthenticationProperties> StateDataFormat { get; set; }
    }

    public class WsFederationAuthenticationNotifications
    {
        public Func<AuthenticationFailedNotification<WsFederationMessage, WsFederationAuthenticationOptions>, Task> AuthenticationFailed { get; set; } = _ => Task.CompletedTask;
        public Func<MessageReceivedNotification<WsFederationMessage, WsFederationAuthenticationOptions>, Task> MessageReceived { get; set; } = _ => Task.CompletedTask;
        public Func<RedirectToIdentityProviderNotification<WsFederationMessage, WsFederationAuthenticationOptions>, Task> RedirectToIdentityProvider { get; set; } = _ => Task.CompletedTask;
        public Func<SecurityTokenReceivedNotification<WsFederationMessage, WsFederationAuthenticationOptions>, Task> SecurityTokenReceived { get; set; } = _ => Task.CompletedTask;
        public Func<SecurityTokenValidatedNotification<WsFederationMessage, WsFederationAuthenticationOptions>, Task> SecurityTokenValidated { get; set; } = _ => Task.CompletedTask;
    }

    public class WsFederationAuthenticationMiddleware : AuthenticationMiddleware<WsFederationAuthenticationOptions>
    {
        private readonly ILogger _logger;

        public WsFederationAuthenticationMiddleware(OwinMiddleware next, global::Owin.IAppBuilder app, WsFederationAuthenticationOptions options) : base(next, options)
        {
            _logger = app.CreateLogger<WsFederationAuthenticationMiddleware>();
            if (string.IsNullOrEmpty(Options.SignInAsAuthenticationType))
                Options.SignInAsAuthenticationType = global::Owin.AppBuilderSecurityExtensions.GetDefaultSignInAsAuthenticationType(app);
            if (Options.StateDataFormat == null)
                Options.StateDataFormat = new DataHandler.PropertiesDataFormat(global::Owin.AppBuilderExtensions.CreateDataProtector(app, typeof(WsFederationAuthenticationMiddleware).FullName, Options.AuthenticationType, "v1"));
            if (Options.ConfigurationManager == null && Options.Configuration == null)
                Options.ConfigurationManager = new ConfigurationManager<WsFederationConfiguration>(Options.MetadataAddress, new WsFederationConfigurationRetriever(), new HttpDocumentRetriever());
        }

        protected override AuthenticationHandler<WsFederationAuthenticationOptions> CreateHandler() => new WsFederationAuthenticationHandler(_logger);
    }

    /// <summary>
    /// Unlike the library's handler, which reads the provider's posted sign-in answer, validates
    /// its token and raises the MessageReceived, SecurityTokenReceived, SecurityTokenValidated and
    /// AuthenticationFailed notifications along the way, this stub never reads an answer.
    /// AuthenticateCoreAsync always gives null, so none of those four notifications is ever raised
    /// here and only RedirectToIdentityProvider runs.
    /// </summary>
    public class WsFederationAuthenticationHandler : AuthenticationHandler<WsFederationAuthenticationOptions>
    {
        public WsFederationAuthenticationHandler(ILogger logger) => Logger = logger;

        protected ILogger Logger { get; }

        /// <summary>No provider answers here, so no request carries its sign-in.</summary>
        protected override Task<AuthenticationTicket> AuthenticateCoreAsync() => Task.FromResult<AuthenticationTicket>(null);

        protected override async Task ApplyResponseGrantAsync()
        {
            var signout = Helper.LookupSignOut(Options.AuthenticationType, Options.AuthenticationMode);
            if (signout == null) return;

            var message = new WsFederationMessage
            {
                IssuerAddress = await IssuerAddress().ConfigureAwait(false),
                Wtrealm = Options.Wtrealm,
                Wa = WsFederationConstants.WsFederationActions.SignOut,
                Wreply = signout.Properties?.RedirectUri ?? Options.SignOutWreply,
            };
            if (await NotifyRedirect(message).ConfigureAwait(false)) return;
            Response.Redirect(message.CreateSignOutUrl());
        }

        protected override async Task ApplyResponseChallengeAsync()
        {
            if (Response.StatusCode != 401) return;
            var challenge = Helper.LookupChallenge(Options.AuthenticationType, Options.AuthenticationMode);
            if (challenge == null) return;

            var properties = challenge.Properties;
            if (string.IsNullOrEmpty(properties.RedirectUri))
                properties.RedirectUri = Request.PathBase + Request.Path + Request.QueryString;

            var message = new WsFederationMessage
            {
                IssuerAddress = await IssuerAddress().ConfigureAwait(false),
                Wtrealm = Options.Wtrealm,
                Wa = WsFederationConstants.WsFederationActions.SignIn,
                Wreply = Options.Wreply,
                Wctx = "WsFedOwinState=" + Uri.EscapeDataString(Options.StateDataFormat.Protect(properties)),
            };
            if (await NotifyRedirect(message).ConfigureAwait(false)) return;
            Response.Redirect(message.CreateSignInUrl());
        }

        /// <summary>Runs RedirectToIdentityProvider; true when the application answered the request itself.</summary>
        private async Task<bool> NotifyRedirect(WsFederationMessage message)
        {
            var notification = new RedirectToIdentityProviderNotification<WsFederationMessage, WsFederationAuthenticationOptions>(Context, Options)
            {
                ProtocolMessage = message
            };
            await Options.Notifications.RedirectToIdentityProvider(notification).ConfigureAwait(false);
            return notification.HandledResponse;
        }

        /// <summary>The provider's passive endpoint: from the given configuration, else from its metadata.</summary>
        private async Task<string> IssuerAddress()
        {
            var configuration = Options.Configuration
                                ?? await Options.ConfigurationManager.GetConfigurationAsync(Request.CallCancelled).ConfigureAwait(false);
            return configuration.TokenEndpoint;
        }
    }
}
