// Stand-in for Microsoft.Owin.Security.Cookies (the package can't be had here), written from the callers: the
// middleware reads the request's ticket cookie (protected by the options' TicketDataFormat) into the request's
// user, writes it on sign-in (and renews it when sliding), deletes it on sign-out, and turns 401 challenges into
// a redirect to the login path when one is set.
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Infrastructure;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Cookies;
using Microsoft.Owin.Security.DataHandler;
using Microsoft.Owin.Security.Infrastructure;

namespace Microsoft.Owin.Security.Cookies
{
    public static class CookieAuthenticationDefaults
    {
        public const string AuthenticationType = "Cookies";
        public const string CookiePrefix = ".AspNet.";
        public const string ReturnUrlParameter = "ReturnUrl";
        public static readonly PathString LoginPath = new PathString("/Account/Login");
        public static readonly PathString LogoutPath = new PathString("/Account/Logout");
    }

    public enum CookieSecureOption
    {
        SameAsRequest = 0,
        Never = 1,
        Always = 2
    }

    public class CookieAuthenticationOptions : AuthenticationOptions
    {
        private string _cookieName;

        public CookieAuthenticationOptions() : base(CookieAuthenticationDefaults.AuthenticationType)
        {
            ReturnUrlParameter = CookieAuthenticationDefaults.ReturnUrlParameter;
            ExpireTimeSpan = TimeSpan.FromDays(14);
            SlidingExpiration = true;
            CookiePath = "/";
            CookieHttpOnly = true;
            CookieSecure = CookieSecureOption.SameAsRequest;
            Provider = new CookieAuthenticationProvider();
            CookieManager = new CookieManager();
        }

        public string CookieName
        {
            get => _cookieName ?? CookieAuthenticationDefaults.CookiePrefix + AuthenticationType;
            set => _cookieName = value;
        }

        public string CookieDomain { get; set; }
        public string CookiePath { get; set; }
        public bool CookieHttpOnly { get; set; }
        public CookieSecureOption CookieSecure { get; set; }
        public SameSiteMode? CookieSameSite { get; set; }
        public TimeSpan ExpireTimeSpan { get; set; }
        public bool SlidingExpiration { get; set; }
        public PathString LoginPath { get; set; }
        public PathString LogoutPath { get; set; }
        public string ReturnUrlParameter { get; set; }
        public ICookieAuthenticationProvider Provider { get; set; }
        public ISecureDataFormat<AuthenticationTicket> TicketDataFormat { get; set; }
        public ICookieManager CookieManager { get; set; }
    }

    public interface ICookieAuthenticationProvider
    {
        Task ValidateIdentity(CookieValidateIdentityContext context);
        void ResponseSignIn(CookieResponseSignInContext context);
        void ResponseSignOut(CookieResponseSignOutContext context);
        void ApplyRedirect(CookieApplyRedirectContext context);
    }

    /// <summary>
    /// Katana's provider also has ResponseSignedIn and Exception hooks. This stub has only these
    /// four, so nothing runs after the cookie is written or when reading the ticket fails.
    /// </summary>
    public class CookieAuthenticationProvider : ICookieAuthenticationProvider
    {
        public Func<CookieValidateIdentityContext, Task> OnValidateIdentity { get; set; } = _ => Task.CompletedTask;
        public Action<CookieResponseSignInContext> OnResponseSignIn { get; set; } = _ => { };
        public Action<CookieResponseSignOutContext> OnResponseSignOut { get; set; } = _ => { };
        /// <summary>
        /// This default always redirects. Katana's default skips the redirect for an Ajax request
        /// (X-Requested-With: XMLHttpRequest) and reports it in an X-Responded-JSON header instead.
        /// </summary>
        public Action<CookieApplyRedirectContext> OnApplyRedirect { get; set; } = context => context.Response.Redirect(context.RedirectUri);

        public virtual Task ValidateIdentity(CookieValidateIdentityContext context) => OnValidateIdentity(context);
        public virtual void ResponseSignIn(CookieResponseSignInContext context) => OnResponseSignIn(context);
        public virtual void ResponseSignOut(CookieResponseSignOutContext context) => OnResponseSignOut(context);
        public virtual void ApplyRedirect(CookieApplyRedirectContext context) => OnApplyRedirect(context);
    }

    public abstract class CookieContext
    {
        protected CookieContext(IOwinContext context, CookieAuthenticationOptions options)
        {
            OwinContext = context;
            Options = options;
        }

        public IOwinContext OwinContext { get; }
        public IOwinRequest Request => OwinContext.Request;
        public IOwinResponse Response => OwinContext.Response;
        public CookieAuthenticationOptions Options { get; }
    }

    public class CookieValidateIdentityContext : CookieContext
    {
        public CookieValidateIdentityContext(IOwinContext context, AuthenticationTicket ticket, CookieAuthenticationOptions options) : base(context, options)
        {
            Identity = ticket.Identity;
            Properties = ticket.Properties;
        }

        public ClaimsIdentity Identity { get; private set; }
        public AuthenticationProperties Properties { get; private set; }
        public void ReplaceIdentity(ClaimsIdentity identity) => Identity = identity;
        public void RejectIdentity() => Identity = null;
    }

    public class CookieResponseSignInContext : CookieContext
    {
        public CookieResponseSignInContext(IOwinContext context, CookieAuthenticationOptions options, string authenticationType, ClaimsIdentity identity, AuthenticationProperties properties, CookieOptions cookieOptions)
            : base(context, options)
        {
            AuthenticationType = authenticationType;
            Identity = identity;
            Properties = properties;
            CookieOptions = cookieOptions;
        }

        public string AuthenticationType { get; }
        public ClaimsIdentity Identity { get; set; }
        public AuthenticationProperties Properties { get; set; }
        public CookieOptions CookieOptions { get; set; }
    }

    public class CookieResponseSignOutContext : CookieContext
    {
        public CookieResponseSignOutContext(IOwinContext context, CookieAuthenticationOptions options, CookieOptions cookieOptions) : base(context, options)
            => CookieOptions = cookieOptions;

        public CookieOptions CookieOptions { get; set; }
    }

    public class CookieApplyRedirectContext : CookieContext
    {
        public CookieApplyRedirectContext(IOwinContext context, CookieAuthenticationOptions options, string redirectUri) : base(context, options)
            => RedirectUri = redirectUri;

        public string RedirectUri { get; set; }
    }

    public class CookieAuthenticationMiddleware : AuthenticationMiddleware<CookieAuthenticationOptions>
    {
        /// <summary>
        /// Katana's middleware also puts in a default provider when Provider is null. This stub
        /// does not, so a Provider set to null makes the handler throw a NullReferenceException on
        /// its first call.
        /// </summary>
        public CookieAuthenticationMiddleware(OwinMiddleware next, global::Owin.IAppBuilder app, CookieAuthenticationOptions options) : base(next, options)
        {
            if (Options.TicketDataFormat == null)
                Options.TicketDataFormat = new TicketDataFormat(global::Owin.AppBuilderExtensions.CreateDataProtector(app, typeof(CookieAuthenticationMiddleware).FullName, Options.AuthenticationType, "v1"));
            if (Options.CookieManager == null)
                Options.CookieManager = new CookieManager();
        }

        protected override AuthenticationHandler<CookieAuthenticationOptions> CreateHandler() => new CookieAuthenticationHandler();
    }

    internal sealed class CookieAuthenticationHandler : AuthenticationHandler<CookieAuthenticationOptions>
    {
        private bool _shouldRenew;
        private DateTimeOffset _renewIssuedUtc;
        private DateTimeOffset _renewExpiresUtc;

        protected override async Task<AuthenticationTicket> AuthenticateCoreAsync()
        {
            var cookie = Options.CookieManager.GetRequestCookie(Context, Options.CookieName);
            if (string.IsNullOrWhiteSpace(cookie)) return null;

            var ticket = Options.TicketDataFormat.Unprotect(cookie);
            if (ticket?.Identity == null) return null;

            var now = DateTimeOffset.UtcNow;
            var issued = ticket.Properties.IssuedUtc;
            var expires = ticket.Properties.ExpiresUtc;
            if (expires != null && expires.Value < now) return null;

            // Sliding: past half of its lifetime the cookie is written again with a new lifetime.
            if (issued != null && expires != null && Options.SlidingExpiration && ticket.Properties.AllowRefresh != false)
            {
                var elapsed = now - issued.Value;
                var remaining = expires.Value - now;
                if (remaining < elapsed)
                {
                    _shouldRenew = true;
                    _renewIssuedUtc = now;
                    _renewExpiresUtc = now + (expires.Value - issued.Value);
                }
            }

            var context = new CookieValidateIdentityContext(Context, ticket, Options);
            await Options.Provider.ValidateIdentity(context).ConfigureAwait(false);
            return context.Identity == null ? null : new AuthenticationTicket(context.Identity, context.Properties);
        }

        protected override async Task ApplyResponseGrantAsync()
        {
            var signin = Helper.LookupSignIn(Options.AuthenticationType);
            var signout = Helper.LookupSignOut(Options.AuthenticationType, Options.AuthenticationMode);
            // Unlike Katana, this stub never redirects to the ReturnUrl after a sign-in on
            // LoginPath or a sign-out on LogoutPath, and it adds no no-cache headers to a response
            // that writes the cookie.
            if (signin == null && signout == null && !_shouldRenew) return;

            var cookieOptions = new CookieOptions
            {
                Domain = Options.CookieDomain,
                HttpOnly = Options.CookieHttpOnly,
                Path = Options.CookiePath ?? (RequestPathBase.HasValue ? RequestPathBase.ToString() : "/"),
                Secure = Options.CookieSecure == CookieSecureOption.Always || Options.CookieSecure == CookieSecureOption.SameAsRequest && Request.IsSecure,
                SameSite = Options.CookieSameSite,
            };

            if (signin != null)
            {
                var now = DateTimeOffset.UtcNow;
                var properties = signin.Properties;
                var context = new CookieResponseSignInContext(Context, Options, Options.AuthenticationType, signin.Identity, properties, cookieOptions);
                // IssuedUtc is always overwritten with the current time here. Katana keeps an
                // IssuedUtc the caller set and counts ExpiresUtc from it.
                context.Properties.IssuedUtc = now;
                if (context.Properties.ExpiresUtc == null) context.Properties.ExpiresUtc = now + Options.ExpireTimeSpan;
                Options.Provider.ResponseSignIn(context);
                if (context.Properties.IsPersistent) context.CookieOptions.Expires = context.Properties.ExpiresUtc.Value.UtcDateTime;

                var cookie = Options.TicketDataFormat.Protect(new AuthenticationTicket(context.Identity, context.Properties));
                Options.CookieManager.AppendResponseCookie(Context, Options.CookieName, cookie, context.CookieOptions);
            }
            else if (signout != null)
            {
                var context = new CookieResponseSignOutContext(Context, Options, cookieOptions);
                Options.Provider.ResponseSignOut(context);
                Options.CookieManager.DeleteCookie(Context, Options.CookieName, context.CookieOptions);
            }
            else
            {
                var ticket = await AuthenticateAsync().ConfigureAwait(false);
                if (ticket == null) return;
                ticket.Properties.IssuedUtc = _renewIssuedUtc;
                ticket.Properties.ExpiresUtc = _renewExpiresUtc;
                if (ticket.Properties.IsPersistent) cookieOptions.Expires = _renewExpiresUtc.UtcDateTime;
                Options.CookieManager.AppendResponseCookie(Context, Options.CookieName, Options.TicketDataFormat.Protect(ticket), cookieOptions);
            }
        }

        protected override Task ApplyResponseChallengeAsync()
        {
            if (Response.StatusCode != 401 || !Options.LoginPath.HasValue) return Task.CompletedTask;
            var challenge = Helper.LookupChallenge(Options.AuthenticationType, Options.AuthenticationMode);
            if (challenge == null) return Task.CompletedTask;

            var redirectUri = challenge.Properties.RedirectUri;
            if (string.IsNullOrWhiteSpace(redirectUri)) redirectUri = Request.PathBase + Request.Path + Request.QueryString;
            var loginUri = Request.Scheme + "://" + Request.Host + Request.PathBase + Options.LoginPath
                           + new QueryString(Options.ReturnUrlParameter, redirectUri);
            Options.Provider.ApplyRedirect(new CookieApplyRedirectContext(Context, Options, loginUri));
            return Task.CompletedTask;
        }
    }
}

namespace Owin
{
    public static class CookieAuthenticationExtensions
    {
        /// <summary>
        /// Katana's one-argument overload also adds a stage marker for the Authenticate stage. This
        /// one only registers the middleware.
        /// </summary>
        public static IAppBuilder UseCookieAuthentication(this IAppBuilder app, CookieAuthenticationOptions options)
            => app.Use(typeof(CookieAuthenticationMiddleware), app, options);

        public static IAppBuilder UseCookieAuthentication(this IAppBuilder app, CookieAuthenticationOptions options, Microsoft.Owin.Extensions.PipelineStage stage)
        {
            app.UseCookieAuthentication(options);
            return Microsoft.Owin.Extensions.IntegratedPipelineExtensions.UseStageMarker(app, stage);
        }
    }
}
