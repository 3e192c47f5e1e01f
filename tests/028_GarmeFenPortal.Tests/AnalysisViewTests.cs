using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Routing;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;
using Moq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // An analysis opened in the portal's view scope: its controller is built there, and the snapshot it reads is the one
    // the view's cell-set state shows (CellSetModule registers that state under the snapshot provider it extends).
    [Collection("PortalStatics")]
    public class AnalysisViewTests
    {
        [Fact]
        public void The_analysis_controller_builds_in_its_view_and_reads_the_views_snapshot()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            var root = builder.Build();
            var typeInfos = ResourceTypeInfoManager.Instance;
            var branding = StaticBrandingParameters.Instance;
            var contentUrls = ContentUrlResolver.Instance;
            ResourceTypeInfoManager.Instance = root.Resolve<IResourceTypeInfoManager>();
            // Application_Start sets the branding and the content urls before any theme is built (as StartTests).
            ContentUrlResolver.Instance = Mock.Of<IContentUrlResolver>();
            StaticBrandingParameters.Instance = Mock.Of<IBrandingParameters>(b =>
                b.DefaultDarkBrandColor == "#102030" && b.DefaultLightHighlightColor == "#8899AA" && b.DefaultDarkHighlightColor == "#334455");
            try
            {
                var analysis = new Analysis();
                var http = new Mock<HttpContextBase>();
                http.Setup(h => h.Server).Returns(Mock.Of<HttpServerUtilityBase>());
                http.Setup(h => h.Session).Returns(Mock.Of<HttpSessionStateBase>(s => s.SessionID == "session"));
                http.Setup(h => h.Request).Returns(Mock.Of<HttpRequestBase>(r => r.Form == new NameValueCollection() && r.QueryString == new NameValueCollection()));
                var view = root.ResolveKeyed<IResourceViewStateFactory>(typeof(Analysis)).Create(analysis, new ViewStateKey("analysis"));
                var viewState = (ICellSetResourceViewState)view;
                using var scope = root.Resolve<IViewScopeBuilder>().ForRequestViewState(view, new RequestContext(http.Object, new RouteData())).BeginScope();

                var controller = scope.Resolve<AnalysisController>();

                // The view has no snapshot before its first fetch: the controller offers no context actions on it.
                Assert.Same(viewState.CellSetViewState, scope.Resolve<ICellSetSnapshotProvider>());
                Assert.Null(viewState.CellSetViewState.GetSnapshot());
                Assert.Empty(controller.GetContextActions(new ClientSelections()).Data);
            }
            finally
            {
                ResourceTypeInfoManager.Instance = typeInfos;
                StaticBrandingParameters.Instance = branding;
                ContentUrlResolver.Instance = contentUrls;
            }
        }
    }
}
