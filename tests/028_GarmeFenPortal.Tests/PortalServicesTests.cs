/*
 * Provides the helpers that build the portal's container and run work inside a simulated page
 * request, and uses them to test blob download checks and the diagnostics package. PortalContainer
 * points the app domain at the project directory, registers a fixed organization, user, request
 * context and logger control, then applies the caller's registrations last. InRequest replaces
 * HttpContext.Current for the duration of the work and restores the previous one even when the
 * work throws. Tests that change ResourceTypeInfoManager.Instance restore it in finally, and the
 * PortalStatics collection keeps them from running alongside others that touch the statics.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Pelvazo.DependencyInjection;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Portal.Controllers;
using Ionic.Zip;
using Moq;
using Pelvazo.Web.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class PortalServicesTests
    {
        internal static IContainer PortalContainer(Action<ContainerBuilder> extra = null)
        {
            // ASP.NET reads the application's physical and virtual paths from these app domain
            // keys; the base directory three levels up is taken as the application root.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<GarmeFen.Core.Settings.New.IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<ILoggerControl>());
            var organization = new GarmeFen.Core.Security.Organization { Id = Guid.NewGuid() };
            var user = new GarmeFen.Core.Security.User("Ann", "Ann", "ann", "ann", null);
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Security.IOrganizationSource>(o => o.Organization == organization)).As<GarmeFen.Core.Security.IOrganizationSource>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Security.IUserProvider>(u => u.User == user && u.UserAvailable)).As<GarmeFen.Core.Security.IUserProvider>();
            // Caller registrations are applied after the defaults above, just before the container
            // is built.
            extra?.Invoke(builder);
            return builder.Build();
        }

        internal static T InRequest<T>(IContainer container, Func<ILifetimeScope, T> work)
        {
            // Saved so the finally block can put back whatever context the caller had, including
            // null.
            var previous = HttpContext.Current;
            // A request of a page under the application's path, from which action and content URLs are made.
            HttpContext.Current = new HttpContext(new System.Web.Hosting.SimpleWorkerRequest("Home", "", TextWriter.Null));
            try
            {
                // The request scope is made from the current context with empty route data, and a
                // child scope then adds the session, the page key and the profile options.
                var scope = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()))
                    // What a request of a page with a session brings (RequestModule reads the page key from the view state).
                    .BeginLifetimeScope(b =>
                    {
                        container.Resolve<Pelvazo.Web.Core.ISessionModule>().Configure(b, Mock.Of<HttpSessionStateBase>(s => s.SessionID == "session1"));
                        b.RegisterInstance(new Pelvazo.Web.Core.PageKey("page")).As<Pelvazo.Web.Core.PageKey>();
                        // As UserModule registers them for a user without a profile.
                        b.RegisterInstance(new GarmeFen.Core.Security.ProfileOptions(null, Guid.Empty)).As<GarmeFen.Core.Security.IProfileOptions>();
                    });
                // The work gets the child scope, so what it resolves sees the session
                // registrations.
                return work(scope);
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }

        // A blob is downloaded only when its kind takes its extension and its content doesn't say otherwise.
        [Fact]
        public void ABlobWhoseContentIsAnotherTypeIsRefusedForDownload()
        {
            var container = PortalContainer();
            // The global type infos are swapped for the container's for the test and restored in
            // finally.
            var typeInfos = GarmeFen.Core.Resources.ResourceTypeInfoManager.Instance;
            GarmeFen.Core.Resources.ResourceTypeInfoManager.Instance = container.Resolve<GarmeFen.Core.Resources.IResourceTypeInfoManager>();
            try
            {
                var validator = container.Resolve<IDownloadableBlobTypeValidator>();
                // A CSV blob with a .csv name and CSV text passes without throwing.
                validator.EnsureBlobSafeForDownload(new CsvBlob { OriginalFileName = "a.csv", BinaryData = "x,y\n1,2"u8.ToArray() });
                // Same name and kind, but bytes of another file type, so the content check refuses
                // it.
                Assert.Throws<InvalidFileException>(() => validator.EnsureBlobSafeForDownload(
                    new CsvBlob { OriginalFileName = "a.csv", BinaryData = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D } }));
                // A CSV blob named .exe is refused on its extension even though its content is
                // plain text.
                Assert.Throws<InvalidFileException>(() => validator.EnsureBlobSafeForDownload(
                    new CsvBlob { OriginalFileName = "a.exe", BinaryData = "x"u8.ToArray() }));
            }
            finally
            {
                GarmeFen.Core.Resources.ResourceTypeInfoManager.Instance = typeInfos;
            }
        }

        // The diagnostics package zips the session and the application log, cut to the asked limit.
        [Fact]
        public void TheDiagnosticsPackageHoldsTheSessionAndTheMostRecentLogRecords()
        {
            var log = new Mock<IApplicationLogRepository>();
            // MostRecent answers only for a limit of 1, the limit passed to DiagnosticsPackage
            // below.
            log.Setup(l => l.MostRecent(1)).Returns(new[] { new ApplicationLogRecord(1, "Error", "the newest", "t", "d", DateTimeOffset.Now) });
            var container = PortalContainer(b => b.RegisterInstance(log.Object).As<IApplicationLogRepository>());
            var zipBytes = InRequest(container, scope =>
            {
                var controller = scope.Resolve<DiagnosticsController>();
                // The controller's context wraps the HttpContext that InRequest set, as the action
                // reads the request from it.
                controller.ControllerContext = new ControllerContext(new HttpContextWrapper(HttpContext.Current), new RouteData(), controller);
                // Result blocks until the async action ends; the file result's bytes are the zip.
                return ((FileContentResult)controller.DiagnosticsPackage(CancellationToken.None, 1).Result).FileContents;
            });

            using var zip = ZipFile.Read(new MemoryStream(zipBytes));
            // Entry names are sorted, so the check does not depend on the order entries were
            // written.
            Assert.Equal(new[] { "ApplicationLog.csv", "Session.json" }, zip.Entries.Select(e => e.FileName).OrderBy(n => n));
            using var csv = new MemoryStream();
            zip["ApplicationLog.csv"].Extract(csv);
            Assert.Contains("the newest", System.Text.Encoding.UTF8.GetString(csv.ToArray()));
        }
    }
}
