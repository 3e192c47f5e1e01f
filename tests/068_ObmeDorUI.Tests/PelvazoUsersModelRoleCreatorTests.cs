/*
 * Checks that running the Pelvazo users role creator again for a model brings its existing users
 * role in line with the users the provider finds now. The provider mock finds ann and bob. The
 * role starts with ann, carl and a group member from a different provider. The resource service
 * mock returns that role as the model's only descendant, and the repository mock records the save.
 */
using System;
using System.Linq;
using System.Threading;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Moq;
using ObmeDor.Core.Security;
using ObmeDor.UI.Helper.Security;
using ObmeDor.UI.ModelSecurity.RoleMember;
using ObmeDor.UI.Resources;
using Xunit;

public class PelvazoUsersModelRoleCreatorTests
{
    // Run again for a model that has its users role, the role's Pelvazo users follow the users now available
    // (a gone user removed, a new one added); a member of another provider stays; the role is saved.
    [Fact]
    public async System.Threading.Tasks.Task The_users_role_is_updated_to_the_users_available_to_the_model()
    {
        // Sets the process-wide type-info manager to a mock that answers every type with a
        // NullResourceTypeInfo. This happens before any resource object in the test is built.
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<System.Type>()) == new NullResourceTypeInfo());
        var usersProviderId = new ProviderId("Pelvazo Users");
        var model = Mock.Of<IModelResource>(m => m.Id == Guid.NewGuid());
        // Search is set up only for this model and an empty search text. The expected members
        // therefore depend on the creator making that exact call.
        var usersProvider = Mock.Of<IPelvazoUsersSecurityProvider>(p => p.Id == usersProviderId && p.Name == "Users"
            && p.Search(model, string.Empty) == new[] { new RoleMemberSearchResult("ann", "Ann", ""), new RoleMemberSearchResult("bob", "Bob", "") });
        var role = new ModelRoleResource { Name = new LocalizableString("Users"), Data = new ModelRoleState() };
        role.Data.AddMember(new ModelRoleMember("ann", "Ann", "", usersProviderId));
        role.Data.AddMember(new ModelRoleMember("carl", "Carl", "", usersProviderId));
        // This member's ProviderId differs from usersProviderId. Because the expected list still
        // holds it, the sync only touches members of the users provider.
        role.Data.AddMember(new ModelRoleMember("sales", "Sales", "Group", new ProviderId("Pelvazo Groups")));
        // The role comes back whatever search filters are passed.
        var resources = Mock.Of<IInsecureResourceService>(s => s.SearchDescendantResources(model.Id, It.IsAny<ISearchFilter[]>()) == new Resource[] { role });
        var repository = new Mock<IResourceRepository>();

        await new PelvazoUsersModelRoleCreator(model, usersProvider, resources, repository.Object, Mock.Of<IModelRolesFolderCreator>(), Mock.Of<IOrganizationScopedProfile>())
            .CreateOrUpdate(CancellationToken.None);

        // Expected order: ann and sales keep their places, carl (no longer found) is dropped, and
        // bob is appended after them.
        Assert.Equal(new[] { "ann", "sales", "bob" }, role.Data.Members.Select(m => m.Name));
        // The same role instance that was edited in place must be saved through
        // SystemSaveOrCreate.
        repository.Verify(r => r.SystemSaveOrCreate(role));
    }
}
