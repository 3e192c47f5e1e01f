/*
 * Checks that the portal's ICubeConnectionProvider, resolved from a per-request scope, rebuilds a
 * cube connection from a client's connection summary. The data source id selects the server
 * connection info, and the database and cube names are copied across. The container is built as
 * the application builds it, with the server lookup mocked to know only one id.
 * HttpContext.Current is set for the request scope and restored afterwards.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Routing;
using Autofac;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Models.DimensionTree;
using Moq;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Web.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class DimensionTreeConnectionTests
    {
        // The dimension tree and the query designer send back the connection summary they were given (data source,
        // database, cube); the portal's ICubeConnectionProvider turns it into the cube connection again.
        // Stand-in: the model servers behind the connection provider.
        [Fact]
        public void TheClientsConnectionSummaryBecomesTheCubeConnectionOfItsDataSource()
        {
            var serverId = Guid.NewGuid();
            var server = Mock.Of<IServerConnectionInfo>(s => s.Id == serverId);
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            // The virtual application path is the root, set alongside the physical path above.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new GarmeFen.Portal.Controllers.PortalContainerBuilderFactory().Create(Mock.Of<GarmeFen.Core.Settings.New.IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            // Only serverId has server info; any other id returns the mock's default, which is
            // null.
            builder.RegisterInstance(Mock.Of<IAllAnalysisServicesConnectionProvider>(p => p.GetServerConnectionInfo(serverId) == server)).As<IAllAnalysisServicesConnectionProvider>();
            var container = builder.Build();
            var previous = HttpContext.Current;
            // A bare request to the local root gives the request scope a current HTTP context; the
            // response output is thrown away.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                // The provider comes from a scope created for this request context, not from the
                // root container.
                var provider = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()))
                    .Resolve<ICubeConnectionProvider>();

                // The summary's CubeId becomes the connection's CubeName.
                var connection = provider.Connection(new DimensionTreeConnectionInfo { DataSourceId = serverId, DatabaseName = "Sales", CubeId = "Sales cube" });
                Assert.Same(server, connection.ServerConnectionInfo);
                Assert.Equal("Sales", connection.DatabaseName);
                Assert.Equal("Sales cube", connection.CubeName);
                // An unknown data source id gives a null connection rather than an exception.
                Assert.Null(provider.Connection(new DimensionTreeConnectionInfo { DataSourceId = Guid.NewGuid(), DatabaseName = "Sales", CubeId = "Sales cube" }));
            }
            finally
            {
                // Restores the process-wide current context so other tests in the PortalStatics
                // collection are not affected.
                HttpContext.Current = previous;
            }
        }
    }
}
