/*
 * Gives unauthenticated requests a built-in identity before later middleware runs.
 * Anonymous-allowed paths get the anonymous user. The guest user is used when guest access is
 * enabled, no new user is being set up and a policy maps the guest. Authenticated requests and
 * every other case keep their principal, and next is called on every path through Invoke.
 */
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.Owin;
using GarmeFen.Core.Security;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Owin.Authentication
{
    public class GuestMiddleware : IPelvazoOwinMiddleware
    {
        private readonly ISecurityConfiguration _securityConfiguration;
        private readonly IOwinPaths _paths;
	
        private readonly IPolicyMappingHelper _policyMappingHelper;

        public GuestMiddleware(
            ISecurityConfiguration securityConfiguration,
            IOwinPaths paths,
            IPolicyMappingHelper policyMappingHelper)
        {
            _securityConfiguration = securityConfiguration;
            _paths = paths;
		
            _policyMappingHelper = policyMappingHelper;
        }

        public Task Invoke(IOwinContext context, System.Func<Task> next)
        {
            if (!context.IsAuthenticated())
            {
                if (_paths.IsAnonymousAllowed(context))
                {
                    context.Authentication.User = CreatePrincipalForIdentity(InternalUsers.AnonymousUserIdentity);
                }
                else if (CanBeGuest(context))
                {
                    context.Authentication.User = CreatePrincipalForIdentity(InternalUsers.GuestUserIdentity);
                }
            }
            return next();
        }

        private static System.Security.Claims.ClaimsPrincipal CreatePrincipalForIdentity(IIdentity internalUser)
        {
            // The principal gets no roles. Its first identity receives the same unique identifier
            // claim type that ValidateClaims adds for B2C users, set to the internal user's name.
            var principal = new GenericPrincipal(internalUser, System.Array.Empty<string>());
            // Mono's GenericPrincipal leaves its identity out of Identities, where .NET's constructor puts it.
            if (!principal.Identities.Any()) principal.AddIdentity(internalUser as System.Security.Claims.ClaimsIdentity ?? new System.Security.Claims.ClaimsIdentity(internalUser));
            principal.Identities.First().AddClaim(new System.Security.Claims.Claim("http://schemas.garmefen.com/2018/6/security/UniqueIdentifier", internalUser.Name));
            return principal;
        }

        private bool CanBeGuest(IOwinContext context) =>
            _securityConfiguration.AllowGuestUser &&
            !_paths.IsSettingUpNewUser(context) &&
		    GuestUserCanAccessTheRoute(context);

        /// <summary>
        /// When the request names an organization, the guest must be mapped in the global policy or
        /// that organization's policy. With no organization, a mapping in the global policy or in
        /// any organization's policy is enough.
        /// </summary>
        private bool GuestUserCanAccessTheRoute(IOwinContext context)
        {
            return _paths.GetOrganizationFromRequest(context)
                .Select(org => _policyMappingHelper.IsUserMappedInGlobalOrOrgPolicy(InternalUsers.GuestUser, org))
                .Or(() => _policyMappingHelper.IsUserMappedInGlobalOrAnyOrgPolicy(InternalUsers.GuestUser));
        }
    }
}
