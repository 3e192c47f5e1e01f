using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using SecurityIdentifier = System.Security.Principal.SecurityIdentifier;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Moq;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class DirectoryAccessTests
    {
        private static readonly IPrincipalContext Corp = Mock.Of<IPrincipalContext>(c => c.Name == "CORP" && c.ContextType == ContextType.Domain);

        private static SecurityIdentifier Sid(int n) => new SecurityIdentifier("S-1-5-21-1-2-3-" + n);

        private static Mock<IGroupPrincipal> Group(int n, string name, params IPrincipal[] members)
        {
            var group = new Mock<IGroupPrincipal>();
            group.SetupGet(g => g.Sid).Returns(Sid(n));
            group.SetupGet(g => g.Name).Returns(name);
            group.SetupGet(g => g.SamAccountName).Returns(name);
            group.SetupGet(g => g.Members).Returns(() => members.ToList());
            group.SetupGet(g => g.Context).Returns(Corp);
            return group;
        }

        private static IUserPrincipal UserPrincipal(int n, string account)
        {
            var user = new Mock<IUserPrincipal>();
            user.SetupGet(u => u.Sid).Returns(Sid(n));
            user.SetupGet(u => u.SamAccountName).Returns(account);
            user.SetupGet(u => u.DisplayName).Returns(account.ToUpperInvariant());
            user.SetupGet(u => u.Context).Returns(Corp);
            return user.Object;
        }

        [Fact]
        public void AGroupsUsersAndSubgroupsIncludeNestedGroupsEachReadOnce()
        {
            var members = new List<IPrincipal> { UserPrincipal(10, "ann") };
            var sales = Group(1, "Sales", members.ToArray());
            var emea = Group(2, "EMEA", UserPrincipal(11, "bob"), sales.Object); // a cycle back to Sales
            members.Add(emea.Object);
            sales.SetupGet(g => g.Members).Returns(members);
            var service = new ActiveDirectoryService(new ActiveDirectoryServiceOptions(new SearchTokenGroups(Mock.Of<ISystemSettingsStore>())),
                                                     Mock.Of<IUncachedGroupPrincipalService>());

            var users = service.AllUsersInGroup(sales.Object).ToList();

            Assert.Equal(new[] { @"CORP\ann", @"CORP\bob" }, users.Select(u => u.UserId));
            Assert.Equal("ANN", users[0].Name);
            Assert.Equal(new[] { "EMEA" }, service.GetAllSubgroups(sales.Object).Select(g => g.Name));
        }

        [Fact]
        public void WindowsSignInAsksActiveDirectoryAndOtherSignInsHaveNoDirectory()
        {
            var configuration = new Mock<ISecurityConfiguration>();
            var activeDirectory = new ActiveDirectoryAccess(Mock.Of<IActiveDirectoryService>());
            var directory = new SyncDirectoryAccess(new ConfiguredDirectoryAccess(configuration.Object,
                new System.Lazy<ActiveDirectoryAccess>(() => activeDirectory), null));

            configuration.SetupGet(c => c.AuthenticationProtocol).Returns(AuthenticationProtocol.OpenIdConnect);
            Assert.Null(directory.GetPelvazoUser(@"CORP\ann"));
            Assert.Empty(directory.FindAllUsers());

            // Active Directory is the host: this machine is on no domain, so the lookup reaches it and is refused.
            configuration.SetupGet(c => c.AuthenticationProtocol).Returns(AuthenticationProtocol.Windows);
            Assert.Throws<PrincipalOperationException>(() => directory.FindPelvazoUsersByName("ann"));
        }
    }
}
