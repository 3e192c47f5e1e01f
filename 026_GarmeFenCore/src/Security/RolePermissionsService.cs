using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// A principal's permissions under a policy: what the policy grants it, nothing else.
    /// <list type="bullet">
    /// <item>The global policy: the actions of the roles it assigns the principal (global and tenant actions).</item>
    /// <item>An organization's policy (the organization's public folders and what they hold): the actions of the
    /// principal's global and organization roles, and their folder permissions flagged ApplyToPublicFolder.</item>
    /// <item>Any other policy (a folder with a policy of its own, e.g. a personal folder): the permissions its mapping
    /// gives the principal or a principal it is a member of (a group it is in).</item>
    /// </list>
    /// No licence limits: SecurityService checks the licensed features of resource types itself.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPermissionsService), typeof(IPolicyPermissionsService) })]
    public class RolePermissionsService : IPermissionsService, IPolicyPermissionsService
    {
        private readonly IPolicyHelper _policyHelper;

        public RolePermissionsService(IPolicyHelper policyHelper)
        {
            _policyHelper = policyHelper;
        }

        public Permissions GetEffectivePermissions(Policy policy, SecurityPrincipal securityPrincipal)
        {
            if (policy == null)
                return Permissions.None;
            if (policy.IsGlobalPolicy)
                return RolePermissions(_policyHelper.GetAssignedRoles(securityPrincipal, policy));
            if (policy.IsOrganizationPolicy)
            {
                var roles = _policyHelper.GlobalAndOrgRoles(securityPrincipal, policy.Organization.Value).ToList();
                return RolePermissions(roles).Union(roles.SelectMany(role => role.FolderPermissions).PublicFolderPermissions());
            }

            var mapping = policy.UserPermissionMapping;
            return mapping == null
                ? Permissions.None
                : mapping.SecurityPrincipals.Where(securityPrincipal.IsMemberOf)
                    .Aggregate(Permissions.None, (permissions, mapped) => permissions.Union(mapping[mapped]));
        }

        /// <summary>The union of the roles' actions (none without roles).</summary>
        internal static Permissions RolePermissions(IEnumerable<Role> roles) =>
            roles.Aggregate(Permissions.None, (permissions, role) => permissions.Union(role.Permissions));
    }
}
