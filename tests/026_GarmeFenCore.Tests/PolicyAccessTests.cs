/*
 * Drives PersistedPolicyHelper from a mocked persistence manager with no organizations. In the
 * global policy Ann is mapped to a built-in admin role, and in a separate folder policy Bob has
 * permissions directly. The first test shows that role-based lookups consider only policies that
 * map principals to roles. It also shows that direct folder permissions are read per principal
 * from the folder policy's permission mapping. The second test shows what a personal folder policy
 * keeps from the parent policy's roles, and that it is saved.
 */
using System;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Moq;
using Xunit;

namespace GarmeFen.Core.Tests
{
    /// <summary>
    /// The policy helper answers from the stored policies and roles (no organisation here: the global policy maps
    /// users to roles, a folder policy maps principals to permissions).
    /// </summary>
    public class PolicyAccessTests
    {
        private static readonly User Ann = new User("Ann", "ann", "ann", "ann-id");
        private static readonly User Bob = new User("Bob", "bob", "bob", "bob-id");
        /// <summary>
        /// "Read" is flagged for personal folders only and "Write" for public folders only, so a
        /// personal folder policy should keep Read and drop Write.
        /// </summary>
        private readonly Role _admin = new Role { Id = Guid.NewGuid(), Global = true, IsBuiltInAdminRole = true,
            FolderPermissions = new[] { new FolderPermission("Read", false, true), new FolderPermission("Write", true, false) } };
        private readonly Policy _global = new Policy { Id = PolicyHelper.GlobalPolicyId };
        private readonly Policy _folder = new Policy { Id = Guid.NewGuid() };
        private readonly Mock<IPersistenceManager> _persistence = new Mock<IPersistenceManager>();
        private readonly PersistedPolicyHelper _helper;

        public PolicyAccessTests()
        {
            _global.UserRoleMapping.AddRole(Ann, _admin);
            // Bob is given permissions directly on the folder policy, not through a role, so he
            // must not count as mapped for role lookups.
            _folder.UserPermissionMapping.SetPermissions(Bob, new Permissions(new[] { "Read" }));
            _persistence.Setup(p => p.GetPolicy(PolicyHelper.GlobalPolicyId)).Returns(_global);
            // AllPolicies lists both policies, which lets MappedInPolicies search every stored
            // policy and find Bob in the folder policy.
            _persistence.Setup(p => p.AllPolicies).Returns(new[] { _global, _folder });
            _persistence.Setup(p => p.GetRole(_admin.Id)).Returns(_admin);
            // With no organizations, the "global or any org" checks can only be answered from the
            // global policy.
            _persistence.Setup(p => p.AllOrganizations).Returns(new Organization[0]);
            _helper = new PersistedPolicyHelper(new PersistedPolicyAccess(_persistence.Object), _persistence.Object);
        }

        [Fact]
        public void OnlyThePrincipalsAStoredPolicyMapsAreMappedWithTheirStoredRoles()
        {
            Assert.True(_helper.IsUserMappedInGlobalOrAnyOrgPolicy(Ann));
            Assert.False(_helper.IsUserMappedInGlobalOrAnyOrgPolicy(Bob));
            // Roles come back as the stored Role objects fetched by id from persistence.
            Assert.Equal(new[] { _admin }, _helper.GlobalAndAllOrgRoles(Ann));
            Assert.Empty(_helper.GlobalAndAllOrgRoles(Bob));
            Assert.Equal(new[] { _folder }, _helper.MappedInPolicies(Bob));
            Assert.True(_helper.GetDirectlyAssignedFolderPermissions(Bob, _folder).CanPerform("Read"));
            // Ann's admin role in the global policy does not show up among the folder policy's
            // directly assigned permissions.
            Assert.False(_helper.GetDirectlyAssignedFolderPermissions(Ann, _folder).CanPerform("Read"));
        }

        [Fact]
        public void PersonalFolderPolicyGrantsThePrincipalItsRolesPersonalFolderPermissionsOnly()
        {
            // Folder construction depends on the static type manager, so it is set first.
            ResourceTypeInfoManager.Instance = new BlobTests.BlobOnlyTypes();
            var folder = new Folder("Ann");

            // The global policy is the parent here, so Ann's global admin role supplies the folder
            // permissions.
            _helper.UpdatePersonalFolderPolicy(Ann, folder, _global);

            Assert.True(folder.IsPolicyRoot);
            // The new policy is written through SavePolicy; Verify fails if it was never saved.
            _persistence.Verify(p => p.SavePolicy(folder.Policy));
            Assert.Equal(new[] { Ann }, folder.Policy.UserPermissionMapping.SecurityPrincipals);
            // Only "Read" carries the personal-folder flag, so "Write" is left out.
            Assert.Equal(new[] { "Read" }, folder.Policy.UserPermissionMapping[Ann].Actions);
        }
    }
}
