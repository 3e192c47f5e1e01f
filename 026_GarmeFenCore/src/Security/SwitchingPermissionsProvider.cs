using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Decorator that bypasses the inner provider for support and system accounts and passes every
    /// other call through unchanged.
    /// </summary>
    public class SwitchingPermissionsProvider : IPermissionsProvider
    {
        private IPermissionsProvider inner;
        private readonly IPermissionsProvider _allPermissions;
             
        public SwitchingPermissionsProvider(IPermissionsProvider inner)
        {
            this.inner = inner;
            // Always the shared singleton rather than an injected provider, so the bypass for
            // privileged accounts cannot be replaced through the container.
            _allPermissions = AllPermissionsProvider.Instance;
        }

        /// <summary>
        ///     Resolves effective permissions from set of roles
        /// </summary>
        /// <param name="roles"></param>
        /// <returns></returns>
        public Permissions GetEffectivePermissions(IEnumerable<Role> roles)
        {
            // Role-based resolution has no principal to inspect, so it always goes to the inner
            // provider, even for support users.
            return inner.GetEffectivePermissions(roles);
        }

        /// <summary>
        ///     Gets the global effective permissions.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <returns>Permissions.</returns>
        /// <remarks>
        ///     Support and system users get full permissions; all others are resolved by the inner provider.
        /// </remarks>
        public Permissions GetGlobalEffectivePermissions(SecurityPrincipal principal)
        {
            // The privileged check runs before the inner provider is consulted, so the inner
            // provider never sees support or system principals for this scope.
            if (User.IsSupportOrSystemUser(principal))
                return _allPermissions.GetGlobalEffectivePermissions(principal);
            return inner.GetGlobalEffectivePermissions(principal);
        }

        /// <summary>
        ///     Gets the tenant effective permissions.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <returns>Permissions.</returns>
        /// <remarks>
        ///     Support and system users get full permissions; all others are resolved by the inner provider.
        /// </remarks>
        public Permissions GetTenantEffectivePermissions(SecurityPrincipal principal)
        {
            // Same privileged bypass as the global scope, applied to tenant permissions.
            if (User.IsSupportOrSystemUser(principal))
                return _allPermissions.GetTenantEffectivePermissions(principal);
            return inner.GetTenantEffectivePermissions(principal);
        }

        /// <summary>
        ///     Gets the organization effective permissions.
        /// </summary>
        /// <param name="organization">The organization</param>
        /// <param name="principal">The principal.</param>
        /// <returns>Permissions.</returns>
        public Permissions GetOrganizationEffectivePermissions(IOrganization organization, SecurityPrincipal principal)
        {
            // The organization is still passed to the full-permission provider, though that
            // provider ignores it.
            if (User.IsSupportOrSystemUser(principal))
                return _allPermissions.GetOrganizationEffectivePermissions(organization, principal);
            return inner.GetOrganizationEffectivePermissions(organization, principal);
        }

        /// <summary>
        ///     Gets the resource effective permissions.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="principal">The principal.</param>
        /// <returns>Permissions.</returns>
        public Permissions GetResourceEffectivePermissions(ResourceProperties resource, SecurityPrincipal principal)
        {
            // Privileged principals get full permissions on any resource, whatever the resource
            // properties say.
            if (User.IsSupportOrSystemUser(principal))
                return _allPermissions.GetResourceEffectivePermissions(resource, principal);
            return inner.GetResourceEffectivePermissions(resource, principal);
        }
    }
}
