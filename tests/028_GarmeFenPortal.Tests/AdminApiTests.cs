using System;
using System.IO;
using System.Web;
using System.Web.Routing;
using Autofac;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers.Admin.Database;
using GarmeFen.Portal.Models.Admin.Database;
using Moq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models;
using Xunit;
using Status = GarmeFen.Core.Resources.DataSources.Status;

namespace GarmeFen.Portal.Tests
{
    public class AdminApiTests
    {
        [Fact]
        public void ADatabaseThatCantBeReachedIsReportedToTheSetupPageAsCouldNotConnect()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            // Storage totals are the modeller's (its enforcer is registered by the plug-in); this call doesn't read them.
            builder.RegisterInstance(Mock.Of<IAllModelsLimitInfoManager>());
            var container = builder.Build();
            var previous = HttpContext.Current;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                var scope = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()));
                var controller = scope.Resolve<AdminApiController>();

                // Nothing listens on port 1: the server can't be reached.
                var result = controller.InitializeExisting(new DatabaseConfig
                {
                    ServerConfig = new ServerConfig { Server = "127.0.0.1,1", ConnectAs = ConnectAsAccount.SqlUser, UserName = "setup", Password = "x", IsPasswordDirty = true },
                    DatabaseName = "Portal"
                }).Result.Data;

                Assert.Equal(Status.CouldNotConnectToDataSource, result.Status);
                Assert.Equal(new CouldNotConnectToDatabaseException("setup").Message, result.Message);
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }
    }
}
