/*
 * Two admin API tests. The first builds the portal's own container and swaps in stubs for logging,
 * the modeller's limit services and a SQL connection manager that refuses every database. It then
 * resolves AdminApiController inside a request scope bound to a fake HttpContext, and checks that
 * InitializeExisting turns the unreachable server into a failed status with the could-not-connect
 * message. The second wires LicenseUpdater straight from mocks so that a downloaded license fails
 * validation. It checks that AdminApiLicensePresenter.SetLicense throws with the key in its
 * message and never writes to the license store.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Routing;
using Autofac;
using GarmeFen.Core.ApiService;
using GarmeFen.Core.Licensing;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Helpers.Admin;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers.Admin.Database;
using GarmeFen.Portal.Models.Admin.Database;
using Moq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Licensing;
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
            // The portal container's start-up reads the application path from these AppDomain
            // keys, as the host would set them; three folders up from the test's base directory is
            // taken as the application root.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            // The modeller plug-in is loaded from bin as at the start; its warehouse storage limit enforcer (the storage
            // totals the admin API reports, and the Azure SQL warehouse's limit) is kept out yet.
            builder.RegisterInstance(Mock.Of<IAllModelsLimitInfoManager>());
            builder.RegisterInstance(Mock.Of<ObmeDor.Core.Warehouse.IWarehouseStorageLimitEnforcer>());
            // The SQL Server host: the server can't be reached.
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Persistence.Sql.Configuration.ISqlServerConnectionManager>(m =>
                m.CanUseDatabase(It.IsAny<GarmeFen.Core.Persistence.Sql.Configuration.SqlDatabaseConnectionInfo>()) == false));
            var container = builder.Build();
            // HttpContext.Current is static, so the old value is kept here and put back in
            // finally, leaving it as it was for the other tests in the PortalStatics collection.
            var previous = HttpContext.Current;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                // The controller is resolved in a request scope, as a real request would get it,
                // so its per-request dependencies can be resolved.
                var scope = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()));
                var controller = scope.Resolve<AdminApiController>();

                // InitializeExisting is asynchronous; .Result blocks until it has finished before
                // the returned Data is read.
                var result = controller.InitializeExisting(new DatabaseConfig
                {
                    ServerConfig = new ServerConfig { Server = "sql.example", ConnectAs = ConnectAsAccount.SqlUser, UserName = "setup", Password = "x", IsPasswordDirty = true },
                    DatabaseName = "Portal"
                }).Result.Data;

                // The false from CanUseDatabase must come back as Fail, with the same text as the
                // exception built for this user name, so the message stays in step with
                // CouldNotConnectToDatabaseException.
                Assert.Equal(Status.Fail, result.Status);
                Assert.Equal(new CouldNotConnectToDatabaseException("setup").Message, result.Message);
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }

        [Fact]
        public void ADownloadedLicenseThatIsNotValidHereIsNotInstalledAndSettingItFails()
        {
            // The key ties the mocked API client's download to this test, and the loader mock maps
            // exactly these three bytes to the license, so the chain runs download, load, then
            // validate.
            var key = Guid.NewGuid();
            var licenseFile = new byte[] { 1, 2, 3 };
            var license = Mock.Of<ILicenseWrapper>();
            var store = new Mock<ILicenseStore>();
            var updater = new LicenseUpdater(
                Mock.Of<IApiServiceClient>(c => c.LicenseFile(key, It.IsAny<CancellationToken>()) == Task.FromResult(licenseFile)),
                Mock.Of<ISwitchingLicenseFileLoader>(l => l.LoadLicense(licenseFile) == license),
                Mock.Of<ILicenseValidator>(v => v.IsLicensed(license, true, It.IsAny<IAccessPoint>()) == false),
                Mock.Of<IAccessPointProvider>(),
                store.Object);
            var presenter = new AdminApiLicensePresenter(Mock.Of<ILicenseService>(), Mock.Of<IClientLicenseInfoBuilder>(), updater);

            // With ignoreLicenseError false, the validator's false must come out as an exception
            // rather than be passed over.
            var error = Assert.Throws<LicenseInvalidException>(() => presenter.SetLicense(key, ignoreLicenseError: false));

            Assert.Contains(key.ToString(), error.Message);
            // The store is never called for any key or bytes, so a license that fails here is not
            // installed.
            store.Verify(s => s.SetLicense(It.IsAny<Guid>(), It.IsAny<byte[]>()), Times.Never);
        }
    }
}
