using System;
using System.IO;
using System.Web;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using Moq;
using Pelvazo.Caching;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Caching;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class StartServicesTests
    {
        [Fact]
        public void ContainerResolvesThePermissionCacheUrlAndQueryTrackingServicesApplicationStartSets()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<Pelvazo.Web.Core.IRequestContext>();
            var container = builder.Build();
            // Application_Start runs inside the first request: the cache manager takes that request's HttpContext cache.
            var previous = HttpContext.Current;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                Assert.IsType<RolePermissionsProvider>(container.Resolve<IPermissionsProvider>());
                Assert.IsType<RolePermissionsService>(container.Resolve<IPermissionsService>());
                Assert.IsType<ContentUrlResolver>(container.Resolve<IContentUrlResolver>());
                Assert.IsType<InternalCacheProvider>(container.Resolve<InternalCacheProvider>());
                Assert.IsType<RequestContextCacheHelper>(container.Resolve<IRequestCacheHelper>());
                // Query tracking and the ADOMD connections tell the browser about running queries through the portal's hub.
                Assert.IsType<GarmeFen.Portal.ClientMessaging.PortalHubMessageSender>(container.Resolve<IClientMessageSender>());
                Assert.IsType<GarmeFen.Portal.Controls.SessionQueryTrackerProvider>(container.Resolve<GarmeFen.Resources.Olap.QueryTracking.IQueryTrackerProvider>());
                Assert.NotNull(container.Resolve<Pelvazo.Olap.Adomd.IAdomdConnectionFactory>());
                // RouteConfig's "{organization}" constraint.
                Assert.IsType<Pelvazo.Web.Core.Mvc.OrganizationNamesOnlyConstraint>(container.Resolve<Pelvazo.Web.Core.Mvc.IOrganizationNamesOnlyConstraint>());
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }
    }
}
