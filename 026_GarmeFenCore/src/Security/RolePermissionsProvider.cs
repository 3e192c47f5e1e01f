using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// The effective permissions of a principal from the roles the policies assign it (no licence limits, as
    /// IPermissionsProvider says): global and tenant actions from its roles in the global policy (tenant actions are
    /// granted on the global policy), organization actions from its global and organization roles, and on a resource
    /// what the resource's policy grants it (IPermissionsService). Under a folder policy of its own, the organization
    /// actions of its roles still hold there; their resource actions apply in public folders only.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPermissionsProvider) })]
    public class RolePermissionsProvider : IPermissionsProvider
    {
        private static readonly string ResourceActionPrefix = nameof(ResourcePermissionAction) + ".";
        private readonly IPolicyHelper _policyHelper;
        private readonly IPermissionsService _policyPermissions;

        public RolePermissionsProvider(IPolicyHelper policyHelper, IPermissionsService policyPermissions)
        {
            _policyHelper = policyHelper;
            _policyPermissions = policyPermissions;
        }

        public Permissions GetEffectivePermissions(IEnumerable<Role> roles) => RolePermissionsService.RolePermissions(roles);

        public Permissions GetGlobalEffectivePermissions(SecurityPrincipal principal) =>
            GetEffectivePermissions(_policyHelper.GetAssignedRoles(principal, _policyHelper.GlobalPolicy));

        public Permissions GetTenantEffectivePermissions(SecurityPrincipal principal) => GetGlobalEffectivePermissions(principal);

        public Permissions GetOrganizationEffectivePermissions(IOrganization organization, SecurityPrincipal principal) =>
            GetEffectivePermissions(_policyHelper.GlobalAndOrgRoles(principal, organization));

        public Permissions GetResourceEffectivePermissions(ResourceProperties resource, SecurityPrincipal principal)
        {
            var policy = resource.Policy.Value;
            var permissions = _policyPermissions.GetEffectivePermissions(policy, principal);
            if (policy == null || policy.IsGlobalPolicy || policy.IsOrganizationPolicy)
                return permissions;

            var organizationActions = GetOrganizationEffectivePermissions(policy.Organization.Value, principal).Actions
                .Where(action => !action.StartsWith(ResourceActionPrefix));
            return permissions.Union(new Permissions(organizationActions));
        }
    }
}
