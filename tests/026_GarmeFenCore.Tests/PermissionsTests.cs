/*
 * Builds two stored policies over a mocked persistence manager. The global policy gives Ann a
 * global role, and an organization's root policy gives her an analyst role. Permissions are then
 * read through RolePermissionsProvider at global, organization and folder scope. The mocks answer
 * by id, so the helper can only see the policies and roles set up in the constructor. Bob is in no
 * policy and serves as the control for every scope.
 */
using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Moq;
using Xunit;

namespace GarmeFen.Core.Tests
{
    /// <summary>
    /// Effective permissions are what the principal's roles in the stored policies grant: role actions, and folder
    /// permissions in public folders (the organization policy) or personal folders as their flags say.
    /// </summary>
    public class PermissionsTests
    {
        /// <summary>
        /// User takes four strings here; Bob is never added to a mapping, so every scope must give
        /// him nothing.
        /// </summary>
        private static readonly User Ann = new User("Ann", "ann", "ann", "ann-id");
        private static readonly User Bob = new User("Bob", "bob", "bob", "bob-id");
        /// <summary>
        /// A global role that allows only ManageSecurity, so any other global action must be
        /// denied.
        /// </summary>
        private readonly Role _siteAdmin = new Role { Id = Guid.NewGuid(), Global = true,
            Permissions = new Permissions(new Enum[] { GlobalPermissionAction.ManageSecurity }) };
        /// <summary>
        /// Going by the second test, the first flag of a FolderPermission applies it in public
        /// folders and the second in personal folders. View is therefore granted in both kinds of
        /// folder, while ManageResources is granted only in personal folders.
        /// </summary>
        private readonly Role _analyst = new Role { Id = Guid.NewGuid(),
            Permissions = new Permissions(new Enum[] { OrganizationPermissionAction.Explore }),
            FolderPermissions = new[] { new FolderPermission(ResourcePermissionAction.ManageResources, false, true), new FolderPermission(ResourcePermissionAction.View, true, true) } };
        /// <summary>
        /// The global policy must use PolicyHelper.GlobalPolicyId, because that is the id the
        /// helper asks persistence for when it looks up global roles.
        /// </summary>
        private readonly Policy _global = new Policy { Id = PolicyHelper.GlobalPolicyId };
        private readonly Policy _orgPolicy = new Policy { Id = Guid.NewGuid() };
        private readonly Organization _org = new Organization { Id = Guid.NewGuid() };
        private readonly Mock<IPersistenceManager> _persistence = new Mock<IPersistenceManager>();
        private readonly PersistedPolicyHelper _helper;
        private readonly RolePermissionsProvider _provider;

        public PermissionsTests()
        {
            // The organization and its root policy point at each other, so a lookup can go from
            // the org to its policy or from the policy back to its org.
            _org.RootPolicy = _orgPolicy;
            _orgPolicy.Organization = _org;
            _global.UserRoleMapping.AddRole(Ann, _siteAdmin);
            _orgPolicy.UserRoleMapping.AddRole(Ann, _analyst);
            // Each mock setup matches one id; any other id returns Moq's default null, so unknown
            // policies or roles resolve to nothing.
            _persistence.Setup(p => p.GetPolicy(_global.Id)).Returns(_global);
            _persistence.Setup(p => p.GetPolicy(_orgPolicy.Id)).Returns(_orgPolicy);
            _persistence.Setup(p => p.GetRole(_siteAdmin.Id)).Returns(_siteAdmin);
            _persistence.Setup(p => p.GetRole(_analyst.Id)).Returns(_analyst);
            _persistence.Setup(p => p.GetOrganization(_org.Id)).Returns(_org);
            _helper = new PersistedPolicyHelper(new PersistedPolicyAccess(_persistence.Object), _persistence.Object);
            _provider = new RolePermissionsProvider(_helper, new RolePermissionsService(_helper));
        }

        [Fact]
        public void ARoleGrantsItsActionsInItsScopeAndNothingElse()
        {
            Assert.True(_provider.GetGlobalEffectivePermissions(Ann).CanPerform(GlobalPermissionAction.ManageSecurity));
            Assert.False(_provider.GetGlobalEffectivePermissions(Ann).CanPerform(GlobalPermissionAction.ConfigureSiteSettings));
            // An organization action held by an org role does not appear in the global
            // permissions, even though the same user is mapped in both policies.
            Assert.False(_provider.GetGlobalEffectivePermissions(Ann).CanPerform(OrganizationPermissionAction.Explore));
            Assert.True(_provider.GetOrganizationEffectivePermissions(_org, Ann).CanPerform(OrganizationPermissionAction.Explore));
            // Holding one granted action does not make the org permissions allow everything.
            Assert.False(_provider.GetOrganizationEffectivePermissions(_org, Ann).AllowAllSystem);
            Assert.Empty(_provider.GetOrganizationEffectivePermissions(_org, Bob).Actions);
        }

        [Fact]
        public void FolderPermissionsApplyToPublicAndPersonalFoldersAsTheirFlagsSay()
        {
            // The type manager is static, and Folder construction relies on it, so it is set
            // before any folder is made.
            ResourceTypeInfoManager.Instance = new BlobTests.BlobOnlyTypes();
            var publicFolder = new Folder("Public");
            // The public folder is rooted at the org policy, which makes it the organization's
            // public folder as the class comment describes.
            publicFolder.SetRoot(_orgPolicy);
            var personalFolder = new Folder("Ann");
            // PersistenceSettings.Manager is static, so the previous value is kept and restored in
            // finally even if an assert fails.
            var previous = PersistenceSettings.Manager;
            PersistenceSettings.Manager = _persistence.Object;
            try
            {
                // This writes a personal folder policy for Ann, derived from the org policy, onto
                // her folder.
                _helper.UpdatePersonalFolderPolicy(Ann, personalFolder, _orgPolicy);

                var inPublic = _provider.GetResourceEffectivePermissions(publicFolder.Properties, Ann);
                Assert.True(inPublic.CanPerform(ResourcePermissionAction.View));
                Assert.False(inPublic.CanPerform(ResourcePermissionAction.ManageResources));
                var inPersonal = _provider.GetResourceEffectivePermissions(personalFolder.Properties, Ann);
                Assert.True(inPersonal.CanPerform(ResourcePermissionAction.ManageResources));
                // The personal folder result also carries the role's organization action Explore,
                // not only its folder permissions.
                Assert.True(inPersonal.CanPerform(OrganizationPermissionAction.Explore));
                Assert.Empty(_provider.GetResourceEffectivePermissions(personalFolder.Properties, Bob).Actions);
            }
            finally
            {
                PersistenceSettings.Manager = previous;
            }
        }
    }
}
