/*
 * Builds the portal's container as startup does and resolves admin page pieces in a request scope
 * over a constructed `HttpContext`. The tests cover the client-object scripts, the API model's
 * action URLs, the admin page without a database, the redirect of an unauthorized request, and the
 * troubleshoot page's embedded images. Tests that replace `HttpContext.Current`, the global routes
 * or static singletons save them first and restore them in `finally`.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Autofac;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using Moq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    /// <summary>
    /// xUnit runs the test classes in one collection one after another, so these tests do not race
    /// others over `HttpContext.Current`, `RouteTable.Routes` and the static instances.
    /// </summary>
    [Collection("PortalStatics")]
    public class AdminPageScriptsTests
    {
        // The portal's container as the start builds it, with the application's path set as the host sets it.
        internal static Pelvazo.DependencyInjection.IContainer BuildPortalContainer(Action<Pelvazo.DependencyInjection.ContainerBuilder> hosts = null)
        {
            // Must come before `Create`, which reads the application path. The path is three
            // folders above the test's base directory.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            // The virtual root is "/", so generated action URLs begin with "/", as in
            // "/ResourceInfo/Share".
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // The cloud setting is a loose mock, so its members return default values.
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            // Lets a caller add or override registrations before `Build`. Null skips this.
            hosts?.Invoke(builder);
            return builder.Build();
        }

        [Fact]
        public void AdminPageScriptsResolveAndTheirApiModelGivesTheTypeScriptServicesActionUrls()
        {
            var container = BuildPortalContainer();
            var previous = HttpContext.Current;
            // A current request for the root URL, with output discarded, so the scope factory and
            // URL generation have a request to work from.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                // As a request resolves AdminController's scripts: in the request's scope.
                var scope = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()));
                // Passes if at least one ordered script's id contains "ApiModel".
                Assert.Contains(scope.Resolve<IAdminClientObjectScripts>().OrderedScripts, s => s.Id.Contains("ApiModel"));

                // Fresh MVC collections, with the process-wide route table for routes.
                // `Initialize` must run before the model is built, because the action URLs come
                // from the routes it registers.
                var registration = new Mock<IMvcRegistration>();
                registration.SetupGet(r => r.ControllerBuilder).Returns(new ControllerBuilder());
                registration.SetupGet(r => r.Routes).Returns(RouteTable.Routes);
                registration.SetupGet(r => r.ModelBinders).Returns(new ModelBinderDictionary());
                registration.SetupGet(r => r.FilterProviders).Returns(new FilterProviderCollection());
                container.Resolve<MvcInitializer>().Initialize(registration.Object);

                var model = (ApiModel)scope.Resolve<ApiModelClientObjectBuilder>().Build();

                var resourceInfo = model.Controllers.Single(c => c.Name == "ResourceInfo");
                // The action URL is built from the registered routes under the "/" virtual root.
                Assert.Equal("/ResourceInfo/Share", resourceInfo.Actions["Share"]);
                // Info's route is under an organization, and this request has none.
                Assert.False(resourceInfo.Actions.ContainsKey("Info"));
                // Admin's own actions are left out of the model.
                Assert.DoesNotContain(model.Controllers, c => c.Name == "Admin");
            }
            finally
            {
                HttpContext.Current = previous;
                // `Initialize` added routes to the process-wide table. Clearing them keeps later
                // tests from seeing routes they did not register.
                RouteTable.Routes.Clear();
            }
        }

        [Fact]
        public void TheAdminClientObjectsScriptCarriesThePortalsClientTexts()
        {
            var container = BuildPortalContainer();
            var previous = HttpContext.Current;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                var scope = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()));

                // As AdminController.ClientObjects answers /AdminClientObjects: every registered text collection is read.
                var script = new GarmeFen.Portal.Scripts.CombinedScriptResult(scope.Resolve<IAdminClientObjectScripts>().OrderedScripts).Script;

                // Each of these two text keys must appear somewhere in the combined script.
                Assert.Contains("LegendPlacement_TopLeft", script);
                Assert.Contains("Label_Welcome", script);
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }

        [Fact]
        public void WithoutADatabaseTheStartPageIsTheAdminPageWithItsStyleSheetsAndClientModel()
        {
            var container = BuildPortalContainer();
            var previous = HttpContext.Current;
            // A request with the application's path, from which the style sheets' image URLs are made.
            HttpContext.Current = new HttpContext(new System.Web.Hosting.SimpleWorkerRequest("Admin/Initialization", "", TextWriter.Null));
            // The three static instances are saved here and restored in `finally`, since the test
            // replaces them.
            var branding = GarmeFen.Core.StaticBrandingParameters.Instance;
            var typeInfos = GarmeFen.Core.Resources.ResourceTypeInfoManager.Instance;
            var contentUrls = ContentUrlResolver.Instance;
            // As Application_Start sets them: the base theme of the admin style sheets reads them.
            GarmeFen.Core.StaticBrandingParameters.Instance = container.Resolve<GarmeFen.Core.IBrandingParameters>();
            GarmeFen.Core.Resources.ResourceTypeInfoManager.Instance = container.Resolve<GarmeFen.Core.Resources.IResourceTypeInfoManager>();
            ContentUrlResolver.Instance = container.Resolve<IContentUrlResolver>();
            try
            {
                var scope = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()));
                var controller = scope.Resolve<AdminController>();

                // No database configured: everyone is let in for first-time setup, and the page's model is built.
                var view = Assert.IsType<ViewResult>(controller.Index());
                var model = Assert.IsType<GarmeFen.Portal.Models.Admin.AdminViewModel>(view.Model);
                Assert.False(model.ClientModel.IsDatabaseConfigured);
                // A non-empty hash shows that the admin style sheets were built.
                Assert.False(string.IsNullOrEmpty(model.AllCssHash));
                // The title is checked only for its suffix.
                Assert.EndsWith(" Administration", (string)view.ViewBag.PageTitle);
            }
            finally
            {
                HttpContext.Current = previous;
                GarmeFen.Core.StaticBrandingParameters.Instance = branding;
                GarmeFen.Core.Resources.ResourceTypeInfoManager.Instance = typeInfos;
                ContentUrlResolver.Instance = contentUrls;
            }
        }

        [Fact]
        public void AnUnauthorizedAdminPageGoesToTheTokenPageWithTheReturnUrlItReads()
        {
            var authorization = new Mock<GarmeFen.Portal.Helpers.Admin.ISystemAdministrationAuthorization>();
            authorization.SetupGet(a => a.IsAuthorized).Returns(false);
            var request = new Mock<HttpRequestBase>();
            request.SetupGet(r => r.Url).Returns(new Uri("http://localhost/Admin/settings?tab=2"));
            request.SetupGet(r => r.RawUrl).Returns("/Admin/settings?tab=2");
            var httpContext = new Mock<HttpContextBase>();
            httpContext.SetupGet(c => c.Request).Returns(request.Object);
            // The other three dependencies are null. The test passes only if the unauthorized path
            // returns before touching them.
            var controller = new AdminController(authorization.Object, null, null, null);
            // Gives the controller the mocked request, whose `RawUrl` becomes the return URL.
            controller.ControllerContext = new ControllerContext(httpContext.Object, new RouteData(), controller);

            var redirect = Assert.IsType<RedirectToRouteResult>(controller.Index());

            // The token page's Index(returnUrl) and Validate(returnUrl, token) follow only a local URL.
            Assert.Equal("AdministrationToken", redirect.RouteValues["controller"]);
            // The return URL is the raw path with its query string, not the absolute `Url`.
            Assert.Equal("/Admin/settings?tab=2", redirect.RouteValues["returnUrl"]);
        }

        [Fact]
        public void TheTroubleshootPagesImagesAreEmbeddedUnderTheNamesItAsks()
        {
            // Each image is looked up by the `DiagnosticText` namespace plus its file name, in the
            // assembly that holds `ResourceNames`. `NotEmpty` requires bytes to come back.
            foreach (var name in new[] { "TroubleshootError.svg", "TroubleshootStepsToResolve.svg" })
                Assert.NotEmpty(new Pelvazo.Web.Core.StyleSheets.EmbeddedImageDataLoader().GetRawData(new Pelvazo.Web.Core.StyleSheets.EmbeddedImage(
                    typeof(ResourceNames).Assembly, $"{typeof(GarmeFen.Portal.Pages.Diagnostics.DiagnosticText).Namespace}.{name}")));
        }
    }
}
