/*
 * Tests the portal's access point and solution licensing. One test builds the portal container,
 * registers a request context and two mocked services, then checks which access point it resolves
 * and that the licence check refuses when no licence is stored. The other tests count mocked
 * profiles by user type under an exclusion pattern and compare the counts with limits. They also
 * check publishing, modifying and viewing of solutions against a mocked licence's publisher and
 * permitted solutions.
 */
using System;
using System.IO;
using Autofac;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Helpers.Admin;
using Moq;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class AccessPointTests
    {
        private static IProfile Profile(string email, bool designer = false, bool partner = false)
            => Mock.Of<IProfile>(p => p.User == new User(email, email, email, null, email) && p.IsDesigner == designer && p.IsPartner == partner);

        [Fact]
        public void ThePortalsAccessPointResolvesAndWithNoLicenceTheCheckRefuses()
        {
            // Sets the .appPath AppDomain data to the folder three levels above the test output
            // before the container is built.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new GarmeFen.Portal.Controllers.PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<Pelvazo.Web.Core.IRequestContext>();
            // Stand-ins for the profile and policy services (no implementation in this branch yet).
            builder.RegisterInstance(Mock.Of<IProfileService>()).As<IProfileService>();
            builder.RegisterInstance(Mock.Of<IPolicyHelper>()).As<IPolicyHelper>();
            var container = builder.Build();

            var accessPoint = container.Resolve<IAccessPoint>();

            Assert.IsType<PortalAccessPoint>(accessPoint);
            // No licence is stored: the store reports the null licence and the portal's licence check refuses it.
            Assert.Same(LicenseWrapper.NullLicense, container.Resolve<ILicenseStore>().GetLicense());
            Assert.False(container.Resolve<ICurrentLicenseEvaluator>().IsLicensed());
        }

        [Fact]
        public void CountsEachCountedUserUnderItsTypeAndComparesWithTheLimits()
        {
            var profiles = new[]
            {
                Profile("d1@a.test", designer: true), Profile("d2@a.test", designer: true), Profile("c1@a.test"),
                Profile("p1@a.test", partner: true, designer: true), Profile("ops@internal.test", designer: true)
            };
            // Only the profile service and the type provider are given real values. The other
            // constructor arguments are null or empty, and counting still succeeds without them.
            var accessPoint = new PortalAccessPoint(Mock.Of<IProfileService>(s => s.AllUserProfiles() == profiles), new LicenseUserTypeProvider(),
                null, null, new IDataSourceCountProvider[0], null, null);
            // The wildcard pattern drops the ops profile, leaving four counted users: two
            // designers, one partner and one consumer. The partner is not also counted as a
            // designer, although its designer flag is set.
            var excluded = new[] { "*@internal.test" };

            Assert.Equal(2, accessPoint.DesignerCount(excluded));
            Assert.Equal(1, accessPoint.PartnerCount(excluded));
            Assert.Equal(4, accessPoint.UserCount(excluded));
            // A limit may be reached but not passed; a negative limit is no limit.
            Assert.False(accessPoint.DesignerCountExceeds(2, excluded));
            Assert.True(accessPoint.DesignerCountExceeds(1, excluded));
            Assert.False(accessPoint.DesignerCountExceeds(-1, excluded));
            // Two designers reach the designer limit of 2, and one consumer meets the consumer
            // limit of 1. So the current counts pass, but one more designer would go past the
            // limit.
            var license = Mock.Of<ILicenseWrapper>(l => l.DesignersCount == 2 && l.ConsumersCount == 1);
            var users = accessPoint.GetUsersCount(excluded);
            Assert.False(accessPoint.DoesUsersCountExceedRestrictions(users, license));
            Assert.True(accessPoint.DesignersCountWillExceedRestrictions(users, license));
        }

        [Fact]
        public void SolutionsArePublishedAndChangedOnlyUnderTheirPublishersLicence()
        {
            var license = Mock.Of<ILicenseWrapper>(l => l.Publisher == new GalveDor.Core.Licensing.New.PublisherInfo { AccountName = "Acme", DisplayName = "Acme Ltd" }
                                                        && l.PermittedSolutions == new[] { "Other.Sales" });
            var licensing = new SolutionLicensing(Mock.Of<ILicenseStore>(s => s.GetLicense() == license));

            // The bare name is prefixed with the publisher's account name and a dot, so the
            // solution becomes publisher-qualified.
            Assert.Equal("Acme.Finance", licensing.GetSolutionName("Finance"));
            Assert.True(licensing.CanBeModifiedByActiveLicense("Acme.Finance"));
            // A permitted solution of another publisher may be viewed but not modified.
            Assert.False(licensing.CanBeModifiedByActiveLicense("Other.Sales"));
            Assert.True(licensing.CanView("Other.Sales", true));
            // Another publisher's solution that is not in the permitted list may not be viewed.
            Assert.False(licensing.CanView("Other.Stock", true));
            // No licence: no publisher, nothing licensed to view.
            var unlicensed = new SolutionLicensing(Mock.Of<ILicenseStore>(s => s.GetLicense() == LicenseWrapper.NullLicense));
            Assert.False(unlicensed.CanPublishSolutions());
            Assert.False(unlicensed.CanView("Acme.Finance", true));
        }
    }
}
