/*
 * Signs in a Windows identity from the host as an application identity, and strips Windows
 * identities on paths that don't require Windows authentication. The factory builds the middleware
 * with the "ApplicationCookie" type and the anti-forgery unique claim type. Invoke first removes
 * Windows identities where they aren't required, then the base middleware runs the handler. The
 * handler copies the claims of an authenticated Windows identity into a new identity with a unique
 * claim and signs it in.
 */
using Autofac.AttributeExtensions;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Infrastructure;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Web.Helpers;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Owin.Authentication
{
    [SingleInstance(As = new[] { typeof(IAuthenticationMiddlewareFactory) })]
    public class WindowsAuthenticationMiddlewareFactory : IAuthenticationMiddlewareFactory, IDynamicMiddlewareFactory
    {
        private readonly IOwinPaths _owinPaths;

        public WindowsAuthenticationMiddlewareFactory(IOwinPaths owinPaths)
        {
            _owinPaths = owinPaths;
        }

        public OwinMiddleware Create(global::Owin.IAppBuilder app, OwinMiddleware next) =>
            new WindowsAuthenticationMiddleware(next, new WindowsAuthenticationOptions("ApplicationCookie", AntiForgeryConfig.UniqueClaimTypeIdentifier), _owinPaths);

        public AuthenticationProtocol Protocol => AuthenticationProtocol.Windows;
    }

    internal class WindowsAuthenticationMiddleware : AuthenticationMiddleware<WindowsAuthenticationOptions>
    {
        private readonly IOwinPaths _owinPaths;

        public WindowsAuthenticationMiddleware(
            OwinMiddleware next,
            WindowsAuthenticationOptions options,
            IOwinPaths owinPaths)
            : base(next, options)
        {
            _owinPaths = owinPaths;
        }

        public override async Task Invoke(IOwinContext context)
        {
            // Removal happens before base.Invoke, so on these paths the handler finds no Windows
            // identity and signs nothing in.
            if (!_owinPaths.RequiresWindowsAuthentication(context))
            {
                var principal = context.Authentication.User;
                if (principal != null)
                {
                    RemoveWindowsIdentity(context, principal);
                }
            }

            await base.Invoke(context);
        }

        /// <summary>
        /// Example: identities [Windows, Cookie] become a new principal holding only Cookie. When
        /// no Windows identity is present, the user object is left as it was.
        /// </summary>
        private static void RemoveWindowsIdentity(IOwinContext context, ClaimsPrincipal principal)
        {
            bool removeWindowsIdentity = false;
            var remainingIdentities = new List<ClaimsIdentity>();
            foreach (var identity in principal.Identities)
            {
                if (identity is WindowsIdentity)
                {
                    removeWindowsIdentity = true;
                }
                else
                {
                    remainingIdentities.Add(identity);
                }
            }

            // The principal is replaced whenever a Windows identity was found. A principal made of
            // Windows identities alone becomes an anonymous one.
            if (removeWindowsIdentity)
            {
                if (!remainingIdentities.Any())
                {
                    remainingIdentities.Add(new ClaimsIdentity());
                }
                context.Authentication.User = new ClaimsPrincipal(remainingIdentities);
            }
        }

        protected override AuthenticationHandler<WindowsAuthenticationOptions> CreateHandler() => new WindowsAuthenticationHandler();
        
        /// <summary>
        /// An inbound Authentication Handler.
        /// </summary>
        private class WindowsAuthenticationHandler : AuthenticationHandler<WindowsAuthenticationOptions>
        {
            /// <summary>
            /// Handles invoke.
            /// </summary>
            /// <returns>A Task.</returns>
            public override async Task<bool> InvokeAsync()
            {
                // AuthenticateAsync is the base handler's wrapper around AuthenticateCoreAsync;
                // the sign-in is issued only when that produced an identity.
                var ticket = await AuthenticateAsync();
                if (ticket?.Identity != null)
                {
                    Context.Authentication.SignIn(ticket.Properties, ticket.Identity);
                }

                return false; // Allow the request to continue to be processed
            }

            /// <summary>
            /// Authenticates the async core.
            /// </summary>
            /// <returns>A Task&lt;AuthenticationTicket&gt;.</returns>
            protected override Task<AuthenticationTicket> AuthenticateCoreAsync()
            {
                var user = Context.Authentication.User;
                if (user is null)
                {
                    return Ticket(null);
                }
                // Only an authenticated Windows identity counts, and the first one found is used.
                var windows = user.Identities.OfType<WindowsIdentity>().FirstOrDefault(id => id.IsAuthenticated);

                if (windows is null)
                {
                    return Ticket(null);
                }
                var claims = windows.Claims.ToList();
                var nameIdentifierClaim = claims.FirstOrDefault(c => c.Type == ClaimTypes.NameIdentifier);
                // The unique claim takes the name identifier claim when present, otherwise the
                // Windows account's SID.
                claims.Add(new Claim(Options.UniqueClaimType, (nameIdentifierClaim?.Value ?? windows.User?.Value)!));
                
                // The new identity carries the options' authentication type, and IsPersistent
                // false makes the sign-in non-persistent.
                return Ticket(new AuthenticationTicket(new ClaimsIdentity(claims, Options.AuthenticationType), new AuthenticationProperties { IsPersistent = false }));
            }
            private static Task<AuthenticationTicket> Ticket(AuthenticationTicket authenticationTicket) => Task.FromResult(authenticationTicket);

        }
    }

    /// <summary>
    /// Holds the claim type that the handler adds to each identity it builds from a Windows
    /// identity.
    /// </summary>
    internal class WindowsAuthenticationOptions : AuthenticationOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsAuthenticationOptions"/> class.
        /// </summary>
        /// <param name="authenticationType">Type of the authentication.</param>
        /// <param name="uniqueClaimType">Type of the unique claim.</param>
        public WindowsAuthenticationOptions(string authenticationType, string uniqueClaimType) : base(authenticationType)
        {
            UniqueClaimType = uniqueClaimType;
        }
	
        public string UniqueClaimType { get; }
    }
}
