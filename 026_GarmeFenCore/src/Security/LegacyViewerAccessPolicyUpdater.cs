/*
 * Gives users who hold no role explicit access in organization policies that have viewer access.
 * Update groups those policies by organization and gathers the principals of profiles that have a
 * user but no role. For each organization, the organization policy gives those users the consumer
 * role, and every other policy in the group grants them View permission. Each policy is saved only
 * when it changed.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using Pelvazo.Collections;
using Pelvazo.Security;

namespace GarmeFen.Core.Security
{
    [SingleInstance(As = [typeof(ILegacyViewerAccessPolicyUpdater)])]
    public class LegacyViewerAccessPolicyUpdater : ILegacyViewerAccessPolicyUpdater
    {
        private readonly IPolicyAccess _policyAccess;
        private readonly IRoles _roles;
        private readonly IPersistenceManager _persistence;

        public LegacyViewerAccessPolicyUpdater(IPolicyAccess policyAccess, IRoles roles, IPersistenceManager persistence)
        {
            _policyAccess = policyAccess;
            _roles = roles;
            _persistence = persistence;
        }

        public void Update()
        {
            var policiesByOrg = _policyAccess.AllPolicies.Where(p => p.Organization.HasValue && p.HasViewerAccess)
                .GroupBy(p => p.Organization.Id);
            // Built into a list once and shared by every organization group, so the profiles are
            // not enumerated again for each group.
            var usersWithNoRolesInAnyOrg = _persistence.AllProfiles.Where(p => p.User != default && !p.UserHasRole)
                .Select(p => p.SecurityPrincipal).ToList();
            policiesByOrg.ForEach(g => UpgradeViewerAccessPolices(g.ToList(), usersWithNoRolesInAnyOrg));
        }

        private void UpgradeViewerAccessPolices(IReadOnlyList<Policy> policies, IEnumerable<SecurityPrincipal> usersWithNoRolesInAnyOrg)
        {
            var orgPolicy = policies.FirstOrDefault(p => p.IsOrganizationPolicy);

            // An organization whose group holds no organization policy is left wholly unchanged,
            // including its other policies.
            if (orgPolicy != null)
            {
                var noRoleUsers = orgPolicy.UserRoleMapping.Users
                    .Where(u => orgPolicy.UserRoleMapping[u].None()).Union(usersWithNoRolesInAnyOrg).ToList();

                AddConsumerRoleToNoRoleUser(orgPolicy, noRoleUsers);

                policies.Where(p => !p.IsOrganizationPolicy).ForEach(policy =>
                {
                    AddViewPermissionToNoRoleUser(policy, noRoleUsers);
                });
            }
        }

        private void AddConsumerRoleToNoRoleUser(Policy policy, List<SecurityPrincipal> noRoleUsers)
        {
            var consumerRole = _roles.ConsumerRole(policy.Organization.Value.TypedId);

            if (noRoleUsers.Any())
            {
                noRoleUsers.ForEach(u => policy.UserRoleMapping.AddRoles(u, consumerRole));
                _policyAccess.Save(policy);
            }
        }

        private void AddViewPermissionToNoRoleUser(Policy policy, IEnumerable<SecurityPrincipal> noRoleUsers)
        {
            // Principals that already have any permission entry on this policy are skipped, so
            // existing permissions are never overwritten with View.
            var users = noRoleUsers.Where(u => !policy.UserPermissionMapping.SecurityPrincipals.Contains(u)).ToList();

            if (users.Any())
            {
                users.ForEach(u =>
                {
                    policy.UserPermissionMapping.SetPermissions(u,
                        new Permissions(new Enum[] { ResourcePermissionAction.View }));
                });
                _policyAccess.Save(policy);
            }
        }
    }
}
