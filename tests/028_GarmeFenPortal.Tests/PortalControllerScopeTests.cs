using System;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.Routing;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Portal.Controls.UserControls.Resolutions;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.ImportExport;
using GarmeFen.Resources.Kpis;
using Moq;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    /// <summary>
    /// Controllers resolved in the scope the portal opens for them: a request scope, or the view scope of their view state.
    /// </summary>
    [Collection("PortalStatics")]
    public class PortalControllerScopeTests
    {
        // The download and Excel mapping controllers in a request's scope: the download file generator (028's root
        // namespace, beside no interface of its name) and the organisation's string resource loader are registered.
        [Fact]
        public void A_request_scope_builds_the_download_and_excel_mapping_controllers()
        {
            var root = Portal(out _);
            using var organization = InOrganization();
            var previous = HttpContext.Current;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/?pageKey=page", "pageKey=page"), new HttpResponse(TextWriter.Null));
            try
            {
                var scope = root.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>().Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()));
                Assert.NotNull(scope.Resolve<DownloadController>());
                Assert.NotNull(scope.Resolve<ExcelQueryMappingApiController>());
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }

        // A connection-mapping view (ResolutionPaneFactory saves it under its key; no resource) is configured by the module
        // keyed by its view state's type: the controller maps through the provider the view state holds.
        [Fact]
        public void The_map_connections_view_gives_its_controller_the_view_states_cube_mapping_provider()
        {
            var root = Portal(out _);
            using var organization = InOrganization();
            var provider = Mock.Of<ICubeMappingProvider>();
            var scope = root.Resolve<IViewScopeBuilder>().ForRequestViewState(new MapConnectionsViewState(new ViewStateKey("map"), provider), Request()).BeginScope();

            Assert.NotNull(scope.Resolve<MapConnectionsController>());
            Assert.Same(provider, scope.Resolve<ICubeMappingProvider>());
        }

        // An import's view state is created by the Import type's factory (its references provider sits on the system
        // resource provider) and its view maps resources through that provider.
        [Fact]
        public void An_import_view_is_created_and_builds_the_map_resources_controller()
        {
            var root = Portal(out _);
            using var organization = InOrganization();
            var viewState = (GarmeFen.Portal.ViewStates.ImportViewState)root.ResolveKeyed<IResourceViewStateFactory>(typeof(Import)).Create(new Import(), new ViewStateKey("import"));
            var scope = root.Resolve<IViewScopeBuilder>().ForRequestViewState(viewState, Request()).BeginScope();

            Assert.NotNull(scope.Resolve<MapResourcesController>());
            Assert.Same(viewState.ReferencesProvider, scope.Resolve<IReferencesProvider>());
        }

        // A new KPI reads its default gauge style through SystemResourceService.Static (set as Application_Start sets it):
        // the store's system gauge style makes a system reference, and the new KPI's view builds its controller.
        [Fact]
        public void A_new_kpi_refers_to_the_stores_system_gauge_style_and_its_view_builds_the_kpi_controller()
        {
            var root = Portal(out var store);
            using var organization = InOrganization();
            var gaugeStyle = new GaugeStyle();
            store.Setup(s => s.GetResource(GaugeStyle.DefaultGaugeStyle)).Returns(gaugeStyle);
            var statics = (SystemResourceService.Static, StaticBrandingParameters.Instance, ContentUrlResolver.Instance, HttpContext.Current);
            SystemResourceService.Static = root.Resolve<ISystemResourceService>();
            StaticBrandingParameters.Instance = root.Resolve<IBrandingParameters>();
            ContentUrlResolver.Instance = root.Resolve<IContentUrlResolver>();
            HttpContext.Current = new HttpContext(new System.Web.Hosting.SimpleWorkerRequest("Kpi", "", TextWriter.Null));
            try
            {
                var kpi = new Kpi();
                Assert.Equal(ResourceReferenceType.System, kpi.GaugeStyle.ReferenceType);
                Assert.Same(gaugeStyle, kpi.GaugeStyle.ResourceForRead);

                var viewState = root.ResolveKeyed<IResourceViewStateFactory>(typeof(Kpi)).Create(kpi, new ViewStateKey("kpi"));
                var scope = root.Resolve<IViewScopeBuilder>().ForRequestViewState(viewState, Request()).BeginScope();
                Assert.NotNull(scope.Resolve<KpiController>());
            }
            finally
            {
                (SystemResourceService.Static, StaticBrandingParameters.Instance, ContentUrlResolver.Instance, HttpContext.Current) = statics;
            }
        }

        /// <summary>The portal's container with no database: the resource store is a stand-in.</summary>
        private static ILifetimeScope Portal(out Mock<IResourceProvider> store)
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            store = new Mock<IResourceProvider>();
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            builder.RegisterInstance(Mock.Of<IInsecureResourceService>()).As<IInsecureResourceService>();
            builder.RegisterInstance(store.Object).As<IResourceProvider>();
            var root = builder.Build();
            ResourceTypeInfoManager.Instance = root.Resolve<IResourceTypeInfoManager>();
            return root;
        }

        /// <summary>The request's organisation (its database fields are not read here).</summary>
        private static IDisposable InOrganization() => GarmeFen.Core.Security.Organization.OverrideCurrent(
            (GarmeFen.Core.Security.Organization)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(GarmeFen.Core.Security.Organization)));

        private static RequestContext Request()
        {
            var http = new Mock<HttpContextBase>();
            http.Setup(h => h.Server).Returns(Mock.Of<HttpServerUtilityBase>());
            http.Setup(h => h.Session).Returns(Mock.Of<HttpSessionStateBase>(s => s.SessionID == "session"));
            http.Setup(h => h.Request).Returns(Mock.Of<HttpRequestBase>(r => r.Form == new NameValueCollection { { "pageKey", "page" } } && r.QueryString == new NameValueCollection()));
            return new RequestContext(http.Object, new RouteData());
        }
    }
}
