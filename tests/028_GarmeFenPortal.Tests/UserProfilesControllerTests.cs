/*
 * Builds a UserProfilesController over mocks in which the profile service returns a list holding
 * only null. It checks that GetProfiles returns an empty profiles page rather than an entry for
 * that null.
 */
using System;
using System.Linq;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Controllers;
using Moq;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class UserProfilesControllerTests
    {
        [Fact]
        public void ANullEntryInTheProfileListIsLeftOutOfTheProfilesPage()
        {
            var profiles = new Mock<IProfileService>();
            // The array holds a single null element rather than being empty, so the controller has
            // to skip the element.
            profiles.Setup(p => p.AllUserProfiles()).Returns(new IProfile[] { null });
            var organization = new Mock<IOrganizationSource>();
            // The organization and the user statistics mocks return concrete objects; every other
            // dependency is a bare Mock.Of whose members return defaults.
            organization.SetupGet(o => o.Organization).Returns(new Organization { Id = Guid.NewGuid() });
            var statistics = new Mock<IUserStatisticsProvider>();
            statistics.Setup(s => s.GetUserStatistics()).Returns(new UserStatistics(null, new UsersCount(0, 0), null, null));
            var controller = new UserProfilesController(Mock.Of<IRoles>(), profiles.Object, Mock.Of<ISecurityService>(), Mock.Of<IUserProvider>(),
                organization.Object, Mock.Of<IPolicyHelper>(), Mock.Of<ISecureResourceService>(), Mock.Of<IResourceAncestryService>(),
                Mock.Of<IResourceTypeInfoManager>(), Mock.Of<ILicenseStore>(), Mock.Of<ILicenseUserTypeProvider>(),
                new AllProfilesLicenseUserTypeLastUpdateTime(Mock.Of<ISystemSettingsStore>()), Mock.Of<IAllProfilesLicenseUserTypeUpdater>(),
                statistics.Object);

            var result = controller.GetProfiles();

            Assert.Empty(result.Data.Profiles);
        }
    }
}
