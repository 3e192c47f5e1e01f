// Stand-in for Microsoft.Owin.Security.Infrastructure (the package can't be had here), written from the callers:
// authentication middleware creates a handler per request; the handler authenticates the request (Active mode:
// its identity joins the request's user), may answer the request itself (InvokeAsync), and when the response
// starts applies the sign-in/sign-out grants and the 401 challenges that name its authentication type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Microsoft.Owin.Security.Infrastructure
{
    public abstract class AuthenticationMiddleware<TOptions> : OwinMiddleware where TOptions : AuthenticationOptions
    {
        protected AuthenticationMiddleware(OwinMiddleware next, TOptions options) : base(next)
        {
            Options = options ?? throw new ArgumentNullException(nameof(options));
        }

        public TOptions Options { get; set; }

        public override async Task Invoke(IOwinContext context)
        {
            var handler = CreateHandler();
            await handler.Initialize(Options, context).ConfigureAwait(false);
            try
            {
                if (!await handler.InvokeAsync().ConfigureAwait(false))
                    await Next.Invoke(context).ConfigureAwait(false);
            }
            finally
            {
                await handler.TeardownAsync().ConfigureAwait(false);
            }
        }

        protected abstract AuthenticationHandler<TOptions> CreateHandler();
    }

    public abstract class AuthenticationHandler<TOptions> : AuthenticationHandler where TOptions : AuthenticationOptions
    {
        protected TOptions Options { get; private set; }

        internal Task Initialize(TOptions options, IOwinContext context)
        {
            Options = options;
            return BaseInitializeAsync(options, context);
        }
    }

    public abstract class AuthenticationHandler : IAuthenticationSource
    {
        private Task<AuthenticationTicket> _authenticate;
        private bool _responseApplied;
        private AuthenticationOptions _baseOptions;

        protected IOwinContext Context { get; private set; }
        protected IOwinRequest Request => Context.Request;
        protected IOwinResponse Response => Context.Response;
        protected PathString RequestPathBase { get; private set; }
        protected SecurityHelper Helper { get; private set; }
        public bool Faulted { get; set; }

        AuthenticationDescription IAuthenticationSource.Description => _baseOptions.Description;

        async Task<AuthenticateResult> IAuthenticationSource.AuthenticateAsync()
        {
            var ticket = await AuthenticateAsync().ConfigureAwait(false);
            return ticket?.Identity == null ? null : new AuthenticateResult(ticket.Identity, ticket.Properties, _baseOptions.Description);
        }

        protected async Task BaseInitializeAsync(AuthenticationOptions options, IOwinContext context)
        {
            _baseOptions = options;
            Context = context;
            Helper = new SecurityHelper(context);
            RequestPathBase = Request.PathBase;
            // The library chains each handler into the environment's security.Authenticate hook.
            // This stub instead keeps the handler in a list under security.Sources for the
            // request's lifetime, and TeardownAsync takes it out again.
            Sources.Add(this);
            Response.OnSendingHeaders(state => ((AuthenticationHandler)state).ApplyResponseAsync().GetAwaiter().GetResult(), this);

            await InitializeCoreAsync().ConfigureAwait(false);

            if (options.AuthenticationMode == AuthenticationMode.Active)
            {
                var ticket = await AuthenticateAsync().ConfigureAwait(false);
                if (ticket?.Identity != null)
                    Helper.AddUserIdentity(ticket.Identity);
            }
        }

        private List<IAuthenticationSource> Sources
        {
            get
            {
                if (!(Context.Get<List<IAuthenticationSource>>("security.Sources") is { } sources))
                    Context.Set("security.Sources", sources = new List<IAuthenticationSource>());
                return sources;
            }
        }

        protected virtual Task InitializeCoreAsync() => Task.CompletedTask;

        internal async Task TeardownAsync()
        {
            try
            {
                await ApplyResponseAsync().ConfigureAwait(false);
            }
            catch
            {
                // The response may already be gone; the handler still leaves the request.
            }
            Sources.Remove(this);
            await TeardownCoreAsync().ConfigureAwait(false);
        }

        protected virtual Task TeardownCoreAsync() => Task.CompletedTask;

        /// <summary>Answers the request itself (true) or lets it go on (false).</summary>
        public virtual Task<bool> InvokeAsync() => Task.FromResult(false);

        /// <summary>The request's ticket for this authentication type (worked out once a request).</summary>
        public Task<AuthenticationTicket> AuthenticateAsync() => _authenticate ?? (_authenticate = AuthenticateCoreAsync());

        protected abstract Task<AuthenticationTicket> AuthenticateCoreAsync();

        private async Task ApplyResponseAsync()
        {
            if (_responseApplied) return;
            _responseApplied = true;
            await ApplyResponseCoreAsync().ConfigureAwait(false);
        }

        protected virtual async Task ApplyResponseCoreAsync()
        {
            await ApplyResponseGrantAsync().ConfigureAwait(false);
            await ApplyResponseChallengeAsync().ConfigureAwait(false);
        }

        protected virtual Task ApplyResponseGrantAsync() => Task.CompletedTask;
        protected virtual Task ApplyResponseChallengeAsync() => Task.CompletedTask;

        protected void GenerateCorrelationId(AuthenticationProperties properties)
        {
            // The library makes the correlation value from 32 random bytes written as base64url;
            // this stub uses a new Guid in its 32-hex-digit form. Because ValidateCorrelationId
            // here only compares the cookie with .xsrf, either value works within this stub.
            var nonce = Guid.NewGuid().ToString("N");
            properties.Dictionary[".xsrf"] = nonce;
            Response.Cookies.Append(".AspNet.Correlation." + _baseOptions.AuthenticationType, nonce, new CookieOptions { HttpOnly = true, Secure = Request.IsSecure });
        }

        /// <summary>
        /// The library logs a warning for each failed check and removes .xsrf from the properties
        /// once it has read it. This stub never uses the logger argument and leaves .xsrf in the
        /// properties.
        /// </summary>
        protected bool ValidateCorrelationId(AuthenticationProperties properties, Microsoft.Owin.Logging.ILogger logger)
        {
            var name = ".AspNet.Correlation." + _baseOptions.AuthenticationType;
            var cookie = Request.Cookies[name];
            Response.Cookies.Delete(name, new CookieOptions { HttpOnly = true, Secure = Request.IsSecure });
            return cookie != null && properties.Dictionary.TryGetValue(".xsrf", out var expected) && expected == cookie;
        }
    }

    /// <summary>Looks up what the application asked of an authentication type in this request.</summary>
    public sealed class SecurityHelper
    {
        private readonly IOwinContext _context;

        public SecurityHelper(IOwinContext context) => _context = context;

        /// <summary>The new identity comes first; the authenticated identities already on the request stay.</summary>
        public void AddUserIdentity(ClaimsIdentity identity)
        {
            var identities = new List<ClaimsIdentity> { identity };
            if (_context.Request.User is ClaimsPrincipal existing)
                identities.AddRange(existing.Identities.Where(i => i.IsAuthenticated));
            else if (_context.Request.User?.Identity is { IsAuthenticated: true } other)
                identities.Add(new ClaimsIdentity(other));
            _context.Request.User = new ClaimsPrincipal(identities);
        }

        public AuthenticationResponseChallenge LookupChallenge(string authenticationType, AuthenticationMode mode)
        {
            var challenge = _context.Authentication.AuthenticationResponseChallenge;
            if (challenge == null || challenge.AuthenticationTypes.Length == 0)
                return mode == AuthenticationMode.Active ? challenge ?? new AuthenticationResponseChallenge(null, new AuthenticationProperties()) : null;
            return challenge.AuthenticationTypes.Contains(authenticationType, StringComparer.Ordinal) ? challenge : null;
        }

        public AuthenticationResponseGrant LookupSignIn(string authenticationType)
        {
            var grant = _context.Authentication.AuthenticationResponseGrant;
            var identity = grant?.Principal?.Identities.FirstOrDefault(i => string.Equals(i.AuthenticationType, authenticationType, StringComparison.Ordinal));
            return identity == null ? null : new AuthenticationResponseGrant(identity, grant.Properties);
        }

        public AuthenticationResponseRevoke LookupSignOut(string authenticationType, AuthenticationMode mode)
        {
            var revoke = _context.Authentication.AuthenticationResponseRevoke;
            if (revoke == null) return null;
            if (revoke.AuthenticationTypes.Length == 0)
                return mode == AuthenticationMode.Active ? revoke : null;
            return revoke.AuthenticationTypes.Contains(authenticationType, StringComparer.Ordinal) ? revoke : null;
        }
    }
}
