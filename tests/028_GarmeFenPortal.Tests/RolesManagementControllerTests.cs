/*
 * Lists roles through RolesManagementController resolved from a per-request scope. Persistence
 * returns two roles, and only the analyst may come back: the ApiUser default role must be filtered
 * out. Before resolving anything, the test sets HttpContext.Current and the two licence statics,
 * and it restores all three in finally. The organization override and SystemUserContext are opened
 * inside try, so they are disposed before the statics are restored.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Routing;
using Autofac;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using GarmeFen.Portal.Controllers;
using Moq;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class RolesManagementControllerTests
    {
        [Fact]
        public void TheRolesPageListsTheOrganizationsRolesButNotTheHiddenApiUserRole()
        {
            var organization = new Organization { Id = Guid.NewGuid() };
            var analyst = Role.New(organization);
            analyst.Name.SetDefaultCultureValue("Analyst");
            // Built by DefaultRoles for the same organization; this is the role the page must
            // hide.
            var apiUser = DefaultRoles.ApiUser(organization);
            // The SQL Server host: the organization's stored roles.
            var persistence = new Mock<IPersistenceManager>();
            // Matches only calls with this organization's Id, so the controller has to ask for the
            // overridden current organization's roles.
            persistence.Setup(p => p.GetRoles(organization.Id)).Returns(new[] { analyst, apiUser });
            var container = AdminPageScriptsTests.BuildPortalContainer(b => b.RegisterInstance(persistence.Object).As<IPersistenceManager>());
            var previous = HttpContext.Current;
            // A bare localhost request is enough, because the request scope factory only needs a
            // RequestContext wrapping HttpContext.Current.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            // As the start sets them from the container: the licence the permission columns are read through.
            var (evaluator, features) = (CurrentLicenseEvaluator.Instance, LicensedFeaturesProvider.Instance);
            // Resolved from the same container, so the licence used for the permission columns
            // agrees with the controller's registrations.
            CurrentLicenseEvaluator.Instance = container.Resolve<ICurrentLicenseEvaluator>();
            LicensedFeaturesProvider.Instance = container.Resolve<ILicensedFeaturesProvider>();
            try
            {
                using (Organization.OverrideCurrent(organization))
                using (new SystemUserContext())
                {
                    var scope = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                        .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()));

                    var roles = scope.Resolve<RolesManagementController>().GetRoles().Data.Roles;

                    // Exactly one id proves that the ApiUser role was dropped and the analyst
                    // kept.
                    Assert.Equal(new[] { analyst.Id }, roles.Select(r => r.RoleId));
                    // The caption is the default-culture value set on the role's name.
                    Assert.Equal("Analyst", roles.Single().Caption);
                }
            }
            finally
            {
                HttpContext.Current = previous;
                (CurrentLicenseEvaluator.Instance, LicensedFeaturesProvider.Instance) = (evaluator, features);
            }
        }
    }
}
