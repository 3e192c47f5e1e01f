using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Policy queries answered from the stored policies and roles: a principal is mapped in a policy when it is one
    /// of the policy's principals or a member of one (SecurityPrincipal.IsMemberOf: itself, its linked API user, a
    /// group it is in); its roles are the roles the policy's role mapping gives those principals.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPolicyHelper) })]
    public class PersistedPolicyHelper : IPolicyHelper
    {
        private readonly IPolicyAccess _policies;
        private readonly IPersistenceManager _persistence;

        public PersistedPolicyHelper(IPolicyAccess policies, IPersistenceManager persistence)
        {
            _policies = policies;
            _persistence = persistence;
        }

        public Policy New(Organization organization) => new Policy { Id = Guid.NewGuid(), Organization = organization };

        public Policy New(OrganizationId organization) =>
            new Policy { Id = Guid.NewGuid(), Organization = new PersistedObjectReference<Organization>(organization) };

        public Policy GlobalPolicy => _policies.GetPolicyForRead(PolicyHelper.GlobalPolicyId);

        public Policy CurrentOrganizationPolicy => OrganizationPolicy(Organization.Current);

        public bool IsUserMappedInPolicy(SecurityPrincipal securityPrincipal, Policy policy) =>
            policy != null && policy.Principals.Any(securityPrincipal.IsMemberOf);

        /// <summary>
        /// Also true when one of the user's groups is a subgroup of a group the policy maps.
        /// </summary>
        public bool IsUserInPolicyMappingList(SecurityPrincipal securityPrincipal, Policy policy) =>
            IsUserMappedInPolicy(securityPrincipal, policy)
            || policy != null && policy.Principals.OfType<Group>()
                .SelectMany(DirectoryAccessService.DirectoryAccess.GetAllSubgroups).Any(securityPrincipal.IsInGroup);

        public IEnumerable<Role> GetAssignedRoles(SecurityPrincipal securityPrincipal, Policy policy) =>
            policy == null
                ? Enumerable.Empty<Role>()
                : policy.UserRoleMapping.Users.Where(securityPrincipal.IsMemberOf)
                    .SelectMany(principal => GetDirectlyAssignedRoles(principal, policy)).Distinct().ToList();

        public IEnumerable<Role> GetDirectlyAssignedRoles(SecurityPrincipal securityPrincipal, Policy policy) =>
            policy == null
                ? Enumerable.Empty<Role>()
                : policy.UserRoleMapping[securityPrincipal].Select(role => _persistence.GetRole(role.Id)).Where(role => role != null).ToList();

        public IEnumerable<Role> GlobalAndAllOrgRoles(SecurityPrincipal securityPrincipal) =>
            GetAssignedRoles(securityPrincipal, GlobalPolicy)
                .Concat(_persistence.AllOrganizations.SelectMany(o => GetAssignedRoles(securityPrincipal, OrganizationPolicy(o))))
                .Distinct().ToList();

        public IEnumerable<Role> GlobalAndOrgRoles(SecurityPrincipal securityPrincipal, IOrganization organization) =>
            GetAssignedRoles(securityPrincipal, GlobalPolicy)
                .Concat(GetAssignedRoles(securityPrincipal, OrganizationPolicy(organization))).Distinct().ToList();

        public string ListGlobalAndOrgRoles(SecurityPrincipal securityPrincipal, IOrganization organization) =>
            string.Join(", ", LocalizedGlobalAndOrgRoles(securityPrincipal, organization));

        public IEnumerable<string> LocalizedGlobalAndOrgRoles(SecurityPrincipal securityPrincipal, IOrganization organization) =>
            GlobalAndOrgRoles(securityPrincipal, organization).Select(role => role.LocalizedName).ToList();

        public string ListFolderPermissions(SecurityPrincipal securityPrincipal, Policy policy) =>
            GetDirectlyAssignedFolderPermissions(securityPrincipal, policy).ToString();

        /// <summary>
        /// The personal folder gets a policy of its own that maps only the principal, with the folder permissions its
        /// roles in the organization policy allow in personal folders.
        /// </summary>
        public void UpdatePersonalFolderPolicy(SecurityPrincipal securityPrincipal, Folder personalFolder, Policy orgPolicy)
        {
            var policy = New(new OrganizationId(orgPolicy.Organization.Id));
            var actions = GetAssignedRoles(securityPrincipal, orgPolicy).SelectMany(role => role.FolderPermissions)
                .Where(permission => permission.ApplyToPersonalFolder).Select(permission => permission.PermissionAction);
            policy.UserPermissionMapping.SetPermissions(securityPrincipal, new Permissions(actions.Distinct()));
            OverrideResourcePolicy(personalFolder, policy);
        }

        public Permissions GetDirectlyAssignedFolderPermissions(SecurityPrincipal member, Policy policy) =>
            policy?.UserPermissionMapping?[member] ?? new Permissions();

        public IEnumerable<SecurityPrincipal> PrincipalsWithSecurityMapping(Policy policy) => policy.Principals;

        public bool IsUserMappedInGlobalOrAnyOrgPolicy(SecurityPrincipal user) =>
            IsUserMappedInGlobalPolicy(user) || _persistence.AllOrganizations.Any(o => IsUserMappedInPolicy(user, OrganizationPolicy(o)));

        public bool IsUserMappedInGlobalOrOrgPolicy(SecurityPrincipal securityPrincipal, IOrganization org) =>
            IsUserMappedInGlobalPolicy(securityPrincipal) || IsUserMappedInPolicy(securityPrincipal, OrganizationPolicy(org));

        public bool IsUserMappedInGlobalPolicy(SecurityPrincipal securityPrincipal) => IsUserMappedInPolicy(securityPrincipal, GlobalPolicy);

        public bool IsUserMappedInOrgPolicy(SecurityPrincipal securityPrincipal, Organization org) =>
            IsUserMappedInPolicy(securityPrincipal, OrganizationPolicy(org));

        /// <summary>
        /// The resource becomes the root of the given policy, which is stored so the resource's reference reads it.
        /// </summary>
        public void OverrideResourcePolicy(Resource resource, Policy policy)
        {
            _policies.Save(policy);
            resource.Policy = policy;
            resource.IsPolicyRoot = true;
        }

        public IEnumerable<SecurityPrincipal> OrgAdmins(IOrganization organization)
        {
            var policy = OrganizationPolicy(organization);
            return policy == null
                ? Enumerable.Empty<SecurityPrincipal>()
                : policy.UserRoleMapping.Users.Where(p => GetDirectlyAssignedRoles(p, policy).Any(role => role.IsBuiltInAdminRole)).ToList();
        }

        /// <summary>
        /// Maps the user to the built-in admin role of the policy's organization (or the global one); the caller saves
        /// the policy.
        /// </summary>
        public void AddUserAsAdminInPolicy(User user, Policy policy)
        {
            var organizationId = policy.Organization.Id;
            var adminRole = _persistence.GetRoles(organizationId == Guid.Empty ? null : organizationId)
                .Concat(_persistence.GetRoles(null)).First(role => role.IsBuiltInAdminRole);
            policy.UserRoleMapping.AddRole(user, adminRole);
        }

        public IReadOnlyCollection<Policy> MappedInPolicies(SecurityPrincipal principal) =>
            _policies.AllPolicies.Where(policy => IsUserInPolicyMappingList(principal, policy)).ToList();

        private Policy OrganizationPolicy(IOrganization organization) =>
            organization == null ? null : _policies.GetPolicyForRead(organization.RootPolicyId);
    }
}
