using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Grants Permissions.All for every scope and ignores all arguments, including null ones.
    /// </summary>
    public class AllPermissionsProvider : IPermissionsProvider
    {
        /// <summary>
        /// The only instance, since the constructor is private; it holds no state, so sharing it is
        /// harmless.
        /// </summary>
        public static readonly AllPermissionsProvider Instance = new AllPermissionsProvider();

        private AllPermissionsProvider()
        {
        }

        /// <summary>
        ///     Returns all permissions regardless of roles
        /// </summary>
        /// <param name="roles"></param>
        /// <returns></returns>
        public Permissions GetEffectivePermissions(IEnumerable<Role> roles)
        {
            // Roles are never read, so even an empty or null sequence yields all permissions.
            return Permissions.All;
        }

        /// <summary>
        ///     Gets the global effective permissions.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <returns>Permissions.</returns>
        public Permissions GetGlobalEffectivePermissions(SecurityPrincipal principal)
        {
            return Permissions.All;
        }

        /// <summary>
        ///     Gets the tenant effective permissions.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <returns>Permissions.</returns>
        public Permissions GetTenantEffectivePermissions(SecurityPrincipal principal)
        {
            return Permissions.All;
        }

        /// <summary>
        ///     Gets the organization effective permissions.
        /// </summary>
        /// <param name="organization">The organization</param>
        /// <param name="principal">The principal.</param>
        /// <returns>Permissions.</returns>
        public Permissions GetOrganizationEffectivePermissions(IOrganization organization, SecurityPrincipal principal)
        {
            return Permissions.All;
        }

        /// <summary>
        ///     Gets the resource effective permissions.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="principal">The principal.</param>
        /// <returns>Permissions.</returns>
        public Permissions GetResourceEffectivePermissions(ResourceProperties resource, SecurityPrincipal principal)
        {
            return Permissions.All;
        }
    }
}
