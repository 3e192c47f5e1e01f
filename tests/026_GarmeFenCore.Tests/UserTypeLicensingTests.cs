/*
 * Tests user-type licensing against mocked licence, access point, security and policy services.
 * Every email counts, the count shows five designers, and the access point says one more designer
 * would pass the limit. So adding a profile whose roles allow designing must throw. The same mocks
 * then drive how an existing profile's designer flag is updated.
 */
using System.Linq;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Security;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using Moq;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class UserTypeLicensingTests
    {
        [Fact]
        public void ANewDesignerPastTheDesignerLimitIsRefusedAndAProfileFollowsItsRoles()
        {
            var license = Mock.Of<ILicenseWrapper>(l => l.EmailsExcludedFromUserCount == Enumerable.Empty<string>());
            var accessPoint = new Mock<IAccessPoint>();
            accessPoint.Setup(a => a.ShouldCountUserEmail(It.IsAny<string>(), It.IsAny<string[]>())).Returns(true);
            accessPoint.Setup(a => a.GetUsersCount(It.IsAny<string[]>())).Returns(new UsersCount(5, 0));
            accessPoint.Setup(a => a.DesignersCountWillExceedRestrictions(It.IsAny<UsersCount>(), license)).Returns(true);
            var security = new Mock<ISecurityService>();
            // Any set of roles counts as able to design, so even the empty role list makes the new
            // profile a designer.
            security.Setup(s => s.CanManageSecurityOrDesignAnyResource(It.IsAny<System.Collections.Generic.IEnumerable<Role>>())).Returns(true);
            var policies = Mock.Of<IPolicyHelper>(p => p.GlobalAndAllOrgRoles(It.IsAny<SecurityPrincipal>()) == new Role[0]);
            var licensing = new UserTypeLicensing(Mock.Of<ILicenseStore>(s => s.GetLicense() == license), accessPoint.Object, security.Object, policies);

            Assert.Throws<LicenseLimitReachedException>(() => licensing.EnsureLicensedForNewProfile("new@example.com", new Role[0]));

            var profile = new Mock<IProfile>();
            profile.SetupProperty(p => p.IsDesigner, false);
            // The first update sets the designer flag and reports a change. The second finds it
            // already set and returns false.
            Assert.True(licensing.UpdateLicenseUserTypeInfo(profile.Object));
            Assert.True(profile.Object.IsDesigner);
            Assert.False(licensing.UpdateLicenseUserTypeInfo(profile.Object));
        }
    }
}
