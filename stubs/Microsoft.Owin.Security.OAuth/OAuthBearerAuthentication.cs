// Stand-in for Microsoft.Owin.Security.OAuth's bearer authentication (the package can't be had here), written from
// the callers: the token of "Authorization: Bearer ..." (or the one the provider finds) is read by the options'
// AccessTokenFormat into a ticket; the provider may check or replace it; a 401 gets a Bearer challenge header.
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.Owin.Security.DataHandler;
using Microsoft.Owin.Security.Infrastructure;
using Microsoft.Owin.Security.Provider;

namespace Microsoft.Owin.Security.OAuth
{
    public class OAuthBearerAuthenticationOptions : AuthenticationOptions
    {
        public OAuthBearerAuthenticationOptions() : base("Bearer")
        {
        }

        public string Realm { get; set; }
        public string Challenge { get; set; }
        public IOAuthBearerAuthenticationProvider Provider { get; set; }
        /// <summary>
        /// Katana's options also hold an AccessTokenProvider, whose ReceiveAsync may supply the
        /// ticket before AccessTokenFormat is tried, and a SystemClock. This stub has neither, so
        /// AccessTokenFormat alone reads the token and expiry is checked against the wall clock.
        /// </summary>
        public ISecureDataFormat<AuthenticationTicket> AccessTokenFormat { get; set; }
    }

    public interface IOAuthBearerAuthenticationProvider
    {
        Task RequestToken(OAuthRequestTokenContext context);
        Task ValidateIdentity(OAuthValidateIdentityContext context);
        Task ApplyChallenge(OAuthChallengeContext context);
    }

    public class OAuthBearerAuthenticationProvider : IOAuthBearerAuthenticationProvider
    {
        public Func<OAuthRequestTokenContext, Task> OnRequestToken { get; set; } = _ => Task.CompletedTask;
        public Func<OAuthValidateIdentityContext, Task> OnValidateIdentity { get; set; } = _ => Task.CompletedTask;

        public Func<OAuthChallengeContext, Task> OnApplyChallenge { get; set; } = context =>
        {
            context.OwinContext.Response.Headers.AppendValues("WWW-Authenticate", context.Challenge);
            return Task.CompletedTask;
        };

        public virtual Task RequestToken(OAuthRequestTokenContext context) => OnRequestToken(context);
        public virtual Task ValidateIdentity(OAuthValidateIdentityContext context) => OnValidateIdentity(context);
        public virtual Task ApplyChallenge(OAuthChallengeContext context) => OnApplyChallenge(context);
    }

    public class OAuthRequestTokenContext : BaseContext
    {
        public OAuthRequestTokenContext(IOwinContext context, string token) : base(context) => Token = token;

        public string Token { get; set; }
    }

    public class OAuthValidateIdentityContext : BaseContext<OAuthBearerAuthenticationOptions>
    {
        public OAuthValidateIdentityContext(IOwinContext context, OAuthBearerAuthenticationOptions options, AuthenticationTicket ticket) : base(context, options)
            => Ticket = ticket;

        public AuthenticationTicket Ticket { get; private set; }
        public bool IsValidated { get; private set; }
        public bool HasError { get; private set; }
        public string Error { get; private set; }

        public bool Validated()
        {
            IsValidated = true;
            HasError = false;
            return true;
        }

        public bool Validated(AuthenticationTicket ticket)
        {
            Ticket = ticket;
            return Validated();
        }

        public bool Validated(ClaimsIdentity identity) => Validated(new AuthenticationTicket(identity, Ticket?.Properties ?? new AuthenticationProperties()));

        public void Rejected()
        {
            IsValidated = false;
            HasError = false;
        }

        public void SetError(string error)
        {
            Error = error;
            IsValidated = false;
            HasError = true;
        }
    }

    public class OAuthChallengeContext : BaseContext
    {
        public OAuthChallengeContext(IOwinContext context, string challenge) : base(context) => Challenge = challenge;

        public string Challenge { get; }
    }

    public class OAuthBearerAuthenticationMiddleware : AuthenticationMiddleware<OAuthBearerAuthenticationOptions>
    {
        private readonly string _challenge;

        public OAuthBearerAuthenticationMiddleware(OwinMiddleware next, global::Owin.IAppBuilder app, OAuthBearerAuthenticationOptions options) : base(next, options)
        {
            _challenge = !string.IsNullOrWhiteSpace(Options.Challenge) ? Options.Challenge
                : string.IsNullOrWhiteSpace(Options.Realm) ? "Bearer" : "Bearer realm=\"" + Options.Realm + "\"";
            if (Options.Provider == null) Options.Provider = new OAuthBearerAuthenticationProvider();
            if (Options.AccessTokenFormat == null)
                Options.AccessTokenFormat = new TicketDataFormat(global::Owin.AppBuilderExtensions.CreateDataProtector(app, "Microsoft.Owin.Security.OAuth", "Access_Token", "v1"));
        }

        protected override AuthenticationHandler<OAuthBearerAuthenticationOptions> CreateHandler() => new OAuthBearerAuthenticationHandler(_challenge);
    }

    internal sealed class OAuthBearerAuthenticationHandler : AuthenticationHandler<OAuthBearerAuthenticationOptions>
    {
        private readonly string _challenge;

        public OAuthBearerAuthenticationHandler(string challenge) => _challenge = challenge;

        protected override async Task<AuthenticationTicket> AuthenticateCoreAsync()
        {
            string token = null;
            var authorization = Request.Headers.Get("Authorization");
            if (!string.IsNullOrEmpty(authorization) && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                token = authorization.Substring("Bearer ".Length).Trim();

            var requestToken = new OAuthRequestTokenContext(Context, token);
            await Options.Provider.RequestToken(requestToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(requestToken.Token)) return null;

            AuthenticationTicket ticket;
            try
            {
                ticket = Options.AccessTokenFormat.Unprotect(requestToken.Token);
            }
            catch (Exception)
            {
                // A token that doesn't validate leaves the request unauthenticated.
                return null;
            }
            if (ticket == null) return null;

            var expires = ticket.Properties.ExpiresUtc;
            if (expires.HasValue && expires.Value < DateTimeOffset.UtcNow) return null;

            var validate = new OAuthValidateIdentityContext(Context, Options, ticket);
            if (ticket.Identity != null && ticket.Identity.IsAuthenticated) validate.Validated();
            // Only Unprotect is inside the try here, so an exception from RequestToken or
            // ValidateIdentity escapes. Katana's handler catches failures of the whole step and
            // leaves the request unauthenticated.
            await Options.Provider.ValidateIdentity(validate).ConfigureAwait(false);
            return validate.IsValidated ? validate.Ticket : null;
        }

        protected override Task ApplyResponseChallengeAsync()
        {
            if (Response.StatusCode != 401) return Task.CompletedTask;
            var challenge = Helper.LookupChallenge(Options.AuthenticationType, Options.AuthenticationMode);
            return challenge == null ? Task.CompletedTask : Options.Provider.ApplyChallenge(new OAuthChallengeContext(Context, _challenge));
        }
    }
}

namespace Owin
{
    using Microsoft.Owin.Security.OAuth;

    public static class OAuthBearerAuthenticationExtensions
    {
        /// <summary>
        /// Katana's version also adds an Authenticate stage marker after registering the
        /// middleware. This stub does not.
        /// </summary>
        public static IAppBuilder UseOAuthBearerAuthentication(this IAppBuilder app, OAuthBearerAuthenticationOptions options)
            => app.Use(typeof(OAuthBearerAuthenticationMiddleware), app, options);
    }
}
