/*
 * Tests the portal's licence checks through a container that joins them as the portal does. An
 * expired JSON licence keeps its features only during the grace days, counted per checked day by a
 * settable clock. A legacy licence is validated restriction by restriction against this machine
 * and build. User and viewer counts limit the users and groups list. Default roles are created
 * only once per organization. Each test passes its own registrations to Container, and tests that
 * change process-wide statics restore them in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Routing;
using Autofac;
using GalveDor.Core.Licensing;
using GalveDor.Core.Licensing.New;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Controllers;
using Moq;
using NodaTime;
using Pelvazo.Licensing.LicenseRestrictions;
using Pelvazo.Licensing.LicenseRestrictions.GarmeFen;
using Pelvazo.SystemInfo;
using IClock = Pelvazo.Time.IClock;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    /// <summary>
    /// The portal's licence checks as its container joins them. Licences are built in memory and handed to the
    /// checks (through a licence store stand-in where the code reads the installed one): none is signed.
    /// </summary>
    [Collection("PortalStatics")]
    public class LicenceEnforcementTests
    {
        /// <summary>
        /// Registers a profile service with no saved users, then runs the test's own registrations,
        /// which come after it.
        /// </summary>
        private static Pelvazo.DependencyInjection.IContainer Container(Action<Pelvazo.DependencyInjection.ContainerBuilder> hosts = null)
            => AdminPageScriptsTests.BuildPortalContainer(b =>
            {
                // No users saved: the access point counts none.
                b.RegisterInstance(Mock.Of<IProfileService>()).As<IProfileService>();
                hosts?.Invoke(b);
            });

        /// <summary>
        /// A clock the test moves by hand. Wait returns at once, so nothing sleeps.
        /// </summary>
        private class DayClock : IClock
        {
            public DateTime UtcNow { get; set; } = DateTime.UtcNow;
            public DateTime LocalTime => UtcNow.ToLocalTime();
            public void Wait(int milliseconds) { }
        }

        [Fact]
        public void AnExpiredJsonLicenceGrantsItsFeaturesOnlyUntilItsCheckedUnlicensedDaysUseUpTheGraceDays()
        {
            var today = LocalDate.FromDateTime(DateTime.Today);
            // The contract term ended the day before today, so the licence is already expired on
            // the first check.
            var expired = new LicenseWrapper(new License
            {
                LicenseKey = Guid.NewGuid(), ContractTermStartDate = today.PlusYears(-1), ContractTermEndDate = today.PlusDays(-1),
                Features = new[] { "Feature.Reporting" }
            });
            // Starts at the real current time, and the loop moves it forward one day per check.
            var clock = new DayClock();
            var container = Container(b =>
            {
                // The licence store always returns the expired licence.
                b.RegisterInstance(Mock.Of<ILicenseStore>(s => s.GetLicense() == expired)).As<ILicenseStore>();
                b.RegisterInstance(clock).As<IClock>();
            });
            var features = container.Resolve<ILicensedFeaturesProvider>();

            // Each day the licence is checked (and found unlicensed) counts against the 60 grace days.
            for (var day = 1; day < expired.GracePeriod.NumberOfDaysGrace; day++, clock.UtcNow = clock.UtcNow.AddDays(1))
                Assert.True(features.IsLicensed("Feature.Reporting"), "day " + day);

            Assert.False(features.IsLicensed("Feature.Reporting"));
            // When the grace days are used up, the feature list is empty as well as the single
            // check failing.
            Assert.Empty(features.LicensedFeatures);
        }

        [Fact]
        public void ALegacyLicenceForAnotherInstallationIsRefusedWithItsReasonsAndOneForThisInstallationIsAccepted()
        {
            var container = Container();
            var validator = container.Resolve<ILicenseValidator>();
            var accessPoint = container.Resolve<IAccessPoint>();
            var product = container.Resolve<IProductInformation>();
            var host = container.Resolve<ISystemInformation>().NetBIOSMachineName;
            // Expiry is always 30 days away and the minor version always matches the build. Only
            // the host pattern, the major version and the product name vary between the two
            // licences.
            PelvazoLicense Licence(string serverNamesRegex, int majorVersion, string productName) => new PelvazoLicense
            {
                Restrictions =
                {
                    new ExpiryRestriction { ExpiryDate = DateTime.Today.AddDays(30) },
                    new ServerNameRestriction { ServerNamesRegex = serverNamesRegex },
                    new VersionRestriction { MajorVersion = majorVersion, MinorVersion = product.BuildVersionNumber.Minor },
                    new ProductRestriction { ProductName = productName }
                }
            };

            // Host, major version and product name all fail, while expiry passes, so exactly three
            // reasons are expected.
            var other = Licence("^other-server$", product.BuildVersionNumber.Major + 1, "Another product");
            Assert.False(validator.IsLicensed(new LegacyLicenseWrapper(other), accessPoint));
            // The licence's own reason is generic. The details are on each failed restriction.
            Assert.Equal("The compiled item has conditions that could not be validated.", other.FailureReason);
            // The reasons are listed in the order the restrictions were added.
            Assert.Equal(new[]
                {
                    "Configured Host Server does not correspond with license's Server Name Regular Expression",
                    product.ProductName + " must be version " + (product.BuildVersionNumber.Major + 1) + "." + product.BuildVersionNumber.Minor,
                    "Configured Product Name does not correspond with license's acceptable product names"
                },
                other.FailedRestrictions.Select(r => r.FailureReason));

            // The machine name is escaped and anchored, so characters such as dots match only
            // themselves and the name must match in full.
            var own = Licence("^" + Regex.Escape(host) + "$", product.BuildVersionNumber.Major, product.ProductName);
            Assert.True(validator.IsLicensed(new LegacyLicenseWrapper(own), accessPoint));
            Assert.Empty(own.FailedRestrictions);
        }

        [Fact]
        public void TheUsersAndGroupsListShowsOnlyThePrincipalsTheLicenceAllows()
        {
            // All three roles are global. The built-in admin and viewer flags decide whether the
            // licence counts a user as a user or as a viewer.
            var admin = new Role { Id = Guid.NewGuid(), Global = true, IsBuiltInAdminRole = true };
            var consumer = new Role { Id = Guid.NewGuid(), Global = true };
            var viewer = new Role { Id = Guid.NewGuid(), Global = true, IsBuiltInViewerRole = true };
            var global = new Policy { Id = PolicyHelper.GlobalPolicyId };
            global.UserRoleMapping.AddRole(new User("Ann", "ann", "ann", "ann-id"), admin);
            global.UserRoleMapping.AddRole(new User("Carl", "carl", "carl", "carl-id"), consumer);
            global.UserRoleMapping.AddRole(new User("Vera", "vera", "vera", "vera-id"), viewer);
            // The SQL Server host: the stored global policy and its roles.
            var persistence = new Mock<IPersistenceManager>();
            persistence.Setup(p => p.GetPolicy(PolicyHelper.GlobalPolicyId)).Returns(global);
            // With no organizations, only the global policy is listed.
            persistence.Setup(p => p.AllOrganizations).Returns(new Organization[0]);
            foreach (var role in new[] { admin, consumer, viewer })
                persistence.Setup(p => p.GetRole(role.Id)).Returns(role);
            // The store reads this variable on every call, so assigning it later changes the
            // licence that the next listing sees.
            ILicenseWrapper installed = null;
            var container = Container(b =>
            {
                b.RegisterInstance(persistence.Object).As<IPersistenceManager>();
                var store = new Mock<ILicenseStore>();
                store.Setup(s => s.GetLicense()).Returns(() => installed);
                b.RegisterInstance(store.Object).As<ILicenseStore>();
            });
            // Both statics are process-wide. They are saved as a tuple and restored together in
            // finally.
            var previous = (HttpContext.Current, PolicyHelper.Static);
            // Gives the request scope an HTTP request for localhost to build on.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            PolicyHelper.Static = container.Resolve<IPolicyHelper>();
            try
            {
                using (new SystemUserContext())
                {
                    // The controller is resolved from a request scope, because its dependencies
                    // are registered per request.
                    var controller = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                        .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()))
                        .Resolve<UsersAndGroupsController>();
                    // Lists the global policy's principals as shown, in the form "Name (login)".
                    string[] Listed() => controller.UsersAndGroups(PolicyHelper.GlobalPolicyId).Data.Select(u => u.FullName).ToArray();

                    // With no users and ten viewers allowed, only the principal with the viewer
                    // role is listed.
                    installed = new LegacyLicenseWrapper(new PelvazoLicense
                        { Restrictions = { new UserCountRestriction { UserCount = 0 }, new ViewerCountRestriction { ViewerCount = 10 } } });
                    Assert.Equal(new[] { "Vera (vera)" }, Listed());

                    // Five users are allowed, so the admin and consumer appear alongside the
                    // viewer, in the order asserted.
                    installed = new LegacyLicenseWrapper(new PelvazoLicense
                        { Restrictions = { new UserCountRestriction { UserCount = 5 }, new ViewerCountRestriction { ViewerCount = 10 } } });
                    Assert.Equal(new[] { "Ann (ann)", "Carl (carl)", "Vera (vera)" }, Listed());
                }
            }
            finally
            {
                (HttpContext.Current, PolicyHelper.Static) = previous;
            }
        }

        [Fact]
        public void TheDefaultRolesForTheLicenceAreCreatedOnce()
        {
            // The stored list acts as the organization's role table. GetRoles returns a fresh copy
            // on each call, and CreateRole appends to the list.
            var organization = new Organization { Id = Guid.NewGuid() };
            var stored = new System.Collections.Generic.List<Role>();
            var persistence = new Mock<IPersistenceManager>();
            persistence.Setup(p => p.GetRoles(organization.Id)).Returns(() => stored.ToList());
            persistence.Setup(p => p.CreateRole(It.IsAny<Role>())).Callback<Role>(stored.Add);
            var setup = Container(b => b.RegisterInstance(persistence.Object).As<IPersistenceManager>()).Resolve<IDefaultRolesSetup>();
            // Users but no viewers, and no partners counted.
            var license = new LegacyLicenseWrapper(new PelvazoLicense
                { Restrictions = { new UserCountRestriction { UserCount = 5 }, new ViewerCountRestriction { ViewerCount = 0 } } });

            // The second call must find the roles created by the first and add none, so no names
            // are duplicated.
            setup.CreateDefaultRolesIfNeeded(organization, license);
            setup.CreateDefaultRolesIfNeeded(organization, license);

            // Seven roles are expected, in creation order, compared by default-culture name. There
            // is no viewer role, matching the licence's zero viewers.
            Assert.Equal(
                new[] { DefaultRoles.AdministratorRoleName, DefaultRoles.ModelDesignerRoleName, DefaultRoles.ReportDesignerRoleName, DefaultRoles.AnalystRoleName,
                        DefaultRoles.FullDesignerRoleName, DefaultRoles.ConsumerRoleName, DefaultRoles.ApiUserRoleName }.Select(n => n.DefaultCultureValue),
                stored.Select(r => r.Name.DefaultCultureValue));
            // Exactly one of the created roles is the built-in administrator role.
            Assert.Single(stored, r => r.IsBuiltInAdminRole);
        }
    }
}
