/*
 * Checks how role members are searched across identity providers. A supplier fans a search out to
 * the built-in groups and users providers, and on a basic plan it leaves the directory providers
 * out. The first test drives the supplier directly and shows that a failing provider is logged
 * once and skipped, so the search itself does not fail. The second test resolves the search
 * controller from the plug-in container and shows results from both built-in providers, with
 * groups before users.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.Security;
using ObmeDor.UI.Controllers;
using ObmeDor.UI.ModelSecurity.RoleMember;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Security;
using Serilog;
using Xunit;

namespace ObmeDor.UI.Tests;

public class RoleMemberSearchTests
{
    [Fact]
    public async Task On_a_basic_plan_role_members_are_searched_only_in_the_built_in_groups_and_users_and_a_failing_one_is_skipped()
    {
        var model = Mock.Of<IModelResource>();
        var groups = Mock.Of<IPelvazoGroupsProvider>(g => g.Id == new ProviderId("groups")
            && g.Search("sal") == new[] { new RoleMemberSearchResult("sales", "Sales", "Group") });
        var users = new Mock<IPelvazoUsersSecurityProvider>();
        users.Setup(u => u.Id).Returns(new ProviderId("users"));
        // The users provider throws, so the only result can come from groups. The warning check
        // below shows the failure was logged.
        users.Setup(u => u.Search(model, "sal")).Throws(new InvalidOperationException("user store offline"));
        var directoryGroups = new Mock<IActiveDirectoryGroupProvider>();
        var logger = new Mock<ILogger>();
        // The license provider reports a basic plan, which keeps the directory providers out of
        // the search.
        var supplier = new UserAndGroupRoleMemberSupplier(groups, users.Object, directoryGroups.Object, Mock.Of<IActiveDirectoryUserProvider>(),
            Mock.Of<ILicenseTypeProvider>(l => l.IsBasicPlan()), model, logger.Object);

        var found = Assert.Single(await supplier.Search("sal", CancellationToken.None));

        Assert.Equal(("sales", "Sales", "Group"), (found.Name, found.FriendlyName, found.MemberType));
        Assert.Equal(new ProviderId("groups"), found.ProviderId);
        // Each result names both the provider that found it and the supplier it came through.
        Assert.Equal(supplier.Id, found.VirtualProviderId);
        // The users provider is still listed although its search failed, and the list holds only
        // the two built-in ids.
        Assert.Equal(new[] { new ProviderId("groups"), new ProviderId("users") }, supplier.ProviderIds);
        // The directory group provider is never called on a basic plan.
        directoryGroups.Verify(d => d.Search(It.IsAny<string>(), It.IsAny<CancellationToken>()), Times.Never);
        // There is exactly one warning, carrying the exception and one string argument, for the
        // failed users search.
        logger.Verify(l => l.Warning(It.IsAny<Exception>(), It.IsAny<string>(), It.IsAny<string>()), Times.Once);
    }

    // The role member search page: the controller resolves from the plug-in's container and searches through the
    // supplier whose virtual id the client names (the portal's users and groups; on a basic plan without the directory).
    [Fact]
    public async Task The_role_member_search_controller_searches_the_supplier_the_client_names()
    {
        var model = Mock.Of<IModelResource>();
        var builder = ModellerModuleContainerTests.PluginContainer();
        builder.RegisterInstance(Serilog.Core.Logger.None).As<ILogger>();
        builder.RegisterInstance(model).As<IModelResource>();
        builder.RegisterInstance(Mock.Of<ILicenseTypeProvider>(l => l.IsBasicPlan())).As<ILicenseTypeProvider>();
        // The portal's groups and users are read from its organization store.
        builder.RegisterInstance(Mock.Of<IPelvazoGroupsProvider>(g => g.Id == new ProviderId("groups")
            && g.Search("sal") == new[] { new RoleMemberSearchResult("sales", "Sales", "Group") })).As<IPelvazoGroupsProvider>();
        // Both built-in providers answer here, so results from both are expected below.
        builder.RegisterInstance(Mock.Of<IPelvazoUsersSecurityProvider>(u => u.Id == new ProviderId("users")
            && u.Search(model, "sal") == new[] { new RoleMemberSearchResult("sally", "Sally", "") })).As<IPelvazoUsersSecurityProvider>();
        // The directory (Active Directory, Entra ID) is an outside host.
        builder.RegisterInstance(Mock.Of<IActiveDirectoryGroupProvider>()).As<IActiveDirectoryGroupProvider>();
        builder.RegisterInstance(Mock.Of<IActiveDirectoryUserProvider>()).As<IActiveDirectoryUserProvider>();
        builder.RegisterInstance(Mock.Of<ITabularEntraIdUsersProvider>()).As<ITabularEntraIdUsersProvider>();
        builder.RegisterInstance(Mock.Of<ITabularEntraIdGroupsProvider>()).As<ITabularEntraIdGroupsProvider>();
        builder.RegisterInstance(Mock.Of<ITabularEntraIdGraphAccessProvider>()).As<ITabularEntraIdGraphAccessProvider>();
        // The controller is registered by type, so its dependencies are resolved from the
        // registrations above.
        builder.RegisterType<ModelRoleMemberSearchController>();

        // The first argument is the virtual id of the supplier to search through, and the second
        // is the search text.
        var found = (await builder.Build().Resolve<ModelRoleMemberSearchController>()
            .Search("All Users and Groups 3A319A2F-C518-4DD8-9E5A-0072D22B6A9E", "sal")).Data.ToArray();

        // Results from the groups provider come before results from the users provider.
        Assert.Equal(new[] { "Sales", "Sally" }, found.Select(r => r.FriendlyName).ToArray());
        Assert.Equal(new[] { new ProviderId("groups"), new ProviderId("users") }, found.Select(r => r.ProviderId).ToArray());
    }
}
