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
    // Building the portal container sets the static branding the theme tests stand in for.
    [Collection("PortalStatics")]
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
            // Services of the admin API that this call doesn't use and whose classes are kept out or in no file yet
            // (storage totals: the modeller's enforcer; licence presenter, B2C migrator; emailer, error reports, resource history;
            // and, behind the controller's other services, organization factory, OAuth tokens, invited users, persistent cache).
            builder.RegisterInstance(Mock.Of<IAllModelsLimitInfoManager>());
            builder.RegisterInstance(Mock.Of<GarmeFen.Portal.Helpers.Admin.IAdminApiLicensePresenter>());
            builder.RegisterInstance(Mock.Of<GarmeFen.Portal.Helpers.Admin.Email.IAdminEmailer>());
            builder.RegisterInstance(Mock.Of<GarmeFen.Portal.Helpers.Authentication.IAzureB2CUserMigrator>());
            builder.RegisterInstance(Mock.Of<GarmeFen.Portal.Models.Diagnostics.IErrorReportsRepository>());
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Persistence.Sql.IResourceHistoryXmlCompressor>());
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Persistence.Sql.IResourceHistoryCreator>());
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Security.IOrganizationFactory>());
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.OAuthTokens.IAnalysisServicesOAuthTokenProvider>());
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Security.IInvitedUserManager>());
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Caching.Persistent.IPersistentCache>());
            // The SQL Server host, whose connection class is in no file: the server can't be reached.
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Persistence.Sql.Configuration.ISqlServerConnectionManager>(m =>
                m.CanUseDatabase(It.IsAny<GarmeFen.Core.Persistence.Sql.Configuration.SqlDatabaseConnectionInfo>()) == false));
            var container = builder.Build();
            var previous = HttpContext.Current;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                var scope = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()));
                var controller = scope.Resolve<AdminApiController>();

                var result = controller.InitializeExisting(new DatabaseConfig
                {
                    ServerConfig = new ServerConfig { Server = "sql.example", ConnectAs = ConnectAsAccount.SqlUser, UserName = "setup", Password = "x", IsPasswordDirty = true },
                    DatabaseName = "Portal"
                }).Result.Data;

                Assert.Equal(Status.Fail, result.Status);
                Assert.Equal(new CouldNotConnectToDatabaseException("setup").Message, result.Message);
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }
    }
}
