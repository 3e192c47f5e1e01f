using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.Security;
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
        users.Setup(u => u.Search(model, "sal")).Throws(new InvalidOperationException("user store offline"));
        var directoryGroups = new Mock<IActiveDirectoryGroupProvider>();
        var logger = new Mock<ILogger>();
        var supplier = new UserAndGroupRoleMemberSupplier(groups, users.Object, directoryGroups.Object, Mock.Of<IActiveDirectoryUserProvider>(),
            Mock.Of<ILicenseTypeProvider>(l => l.IsBasicPlan()), model, logger.Object);

        var found = Assert.Single(await supplier.Search("sal", CancellationToken.None));

        Assert.Equal(("sales", "Sales", "Group"), (found.Name, found.FriendlyName, found.MemberType));
        Assert.Equal(new ProviderId("groups"), found.ProviderId);
        Assert.Equal(supplier.Id, found.VirtualProviderId);
        Assert.Equal(new[] { new ProviderId("groups"), new ProviderId("users") }, supplier.ProviderIds);
        directoryGroups.Verify(d => d.Search(It.IsAny<string>(), It.IsAny<CancellationToken>()), Times.Never);
        logger.Verify(l => l.Warning(It.IsAny<Exception>(), It.IsAny<string>(), It.IsAny<string>()), Times.Once);
    }
}
