/*
 * Resolves ResourceExplorerController from a request scope of the portal container. The user
 * service's search returns two folders whatever the filters, and the security service allows only
 * one of them to be opened. Search must keep only the folder the user may open.
 * HttpContext.Current is set to a minimal request for the duration and restored in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Routing;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controllers;
using Moq;
using Pelvazo.Web.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class ResourceExplorerVisibilityTests
    {
        [Fact]
        public void TheResourceExplorersSearchLeavesOutWhatTheUserMayNotOpen()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            // .appVPath is set to the root alongside .appPath before the container is built.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var organization = new Organization { Id = Guid.NewGuid() };
            var user = new User("Ann", "Ann", "ann", "ann", null);
            var open = new ResourceProperties { Id = Guid.NewGuid(), ResourceType = "Folder", Name = new LocalizableString("Sales open") };
            var closed = new ResourceProperties { Id = Guid.NewGuid(), ResourceType = "Folder", Name = new LocalizableString("Sales closed") };
            var resources = new Mock<IUserResourceService>();
            // The search returns both folders for any organization and filters, so any narrowing
            // must come from the controller's side.
            resources.Setup(r => r.SearchAllResourceProperties(It.IsAny<OrganizationId>(), It.IsAny<ISearchFilter[]>())).Returns(new[] { open, closed });
            var security = new Mock<ISecurityService>();
            // CanOpen is true only for the open folder, and the closed one falls back to Moq's
            // false.
            security.Setup(s => s.CanOpen(open, user)).Returns(true);

            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<GarmeFen.Core.Settings.New.IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            builder.RegisterInstance(Mock.Of<IOrganizationSource>(o => o.Organization == organization)).As<IOrganizationSource>();
            builder.RegisterInstance(Mock.Of<IUserProvider>(u => u.User == user && u.UserAvailable)).As<IUserProvider>();
            builder.RegisterInstance(resources.Object).As<IUserResourceService>();
            builder.RegisterInstance(security.Object).As<ISecurityService>();
            builder.RegisterInstance(new Mock<HttpSessionStateBase>().Object).As<HttpSessionStateBase>();
            // No routes are mapped here: the links and icons the view models carry are not what this test reads.
            builder.RegisterInstance(new Mock<Pelvazo.Web.Core.Api.IResourceUrlResolver> { DefaultValue = DefaultValue.Mock }.Object).As<Pelvazo.Web.Core.Api.IResourceUrlResolver>();
            builder.RegisterInstance(Mock.Of<Pelvazo.Web.Core.Models.IResourceIconProvider>()).As<Pelvazo.Web.Core.Models.IResourceIconProvider>();
            var container = builder.Build();
            var previous = HttpContext.Current;
            // A request to localhost with an empty query is enough for the request scope to be
            // created from the current HttpContext.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                // The controller is resolved from a request scope built on the current HttpContext
                // with empty route data, not from the root container.
                var controller = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()))
                    .Resolve<ResourceExplorerController>();

                var nodes = controller.Search("Sales", Enumerable.Empty<Guid>()).Data.ToList();

                // Only the open folder's id survives the search.
                Assert.Equal(new[] { open.Id }, nodes.Select(n => n.Resource.ResourceId));
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }
    }
}
