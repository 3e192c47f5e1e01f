/*
 * Builds the portal container, gives it a Microsoft model server resource whose state holds no
 * cube server and an MS SQL warehouse, and opens that resource's view scope for a mocked request.
 * The model server rule set resolved in that scope has to include a failing "warehouse connection
 * not tested" rule and no "model server not available" rule.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Routing;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using Moq;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Validation.ModelServer;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class ModelServerViewValidationTests
    {
        // A model server's view (no model in it) validates the server it shows: its warehouse rules read that
        // server's warehouse, whose connection was never tested.
        [Fact]
        public void The_server_views_rule_set_validates_the_servers_own_warehouse()
        {
            // ASP.NET reads ".appPath" as the application root; it is set to the folder three
            // levels above the test output.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            // The ambient request context is registered with ownership passed to the container
            // (the true argument), and so are a logger control and a resource service that needs
            // no database.
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            builder.RegisterInstance(Mock.Of<IInsecureResourceService>()).As<IInsecureResourceService>();
            var root = builder.Build();
            // A static shared with the other "PortalStatics" tests; here it is set from this
            // container.
            ResourceTypeInfoManager.Instance = root.Resolve<IResourceTypeInfoManager>();

            var ui = typeof(MicrosoftModelServerResource).Assembly;
            var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            var server = new MicrosoftModelServerResource { Name = new LocalizableString("Server") };
            // Both state types are created by name through reflection, with non-public
            // constructors allowed; the warehouse uses the default connection info.
            server.Data = (IModelServer)Activator.CreateInstance(ui.GetType("ObmeDor.UI.ModelServers.ModelServerState"), flags, null, new object[] {
                Activator.CreateInstance(ui.GetType("ObmeDor.UI.ModelServers.NullCubeServerState"), flags, null, new object[0], null),
                new MsSqlServerWarehouseServerState(MsSqlServerServerConnectionInfo.Default, 200000) }, null);

            // The view scope reads the server, a session id, a form with a page key and an empty
            // query string from this mocked context.
            var http = new Mock<HttpContextBase>();
            http.Setup(h => h.Server).Returns(Mock.Of<HttpServerUtilityBase>());
            http.Setup(h => h.Session).Returns(Mock.Of<HttpSessionStateBase>(s => s.SessionID == "session"));
            http.Setup(h => h.Request).Returns(Mock.Of<HttpRequestBase>(r => r.Form == new NameValueCollection { { "pageKey", "page" } } && r.QueryString == new NameValueCollection()));
            // The view state factory is keyed by the resource's runtime type.
            var viewState = root.ResolveKeyed<IResourceViewStateFactory>(server.GetType()).Create(server, new ViewStateKey("server"));
            using var scope = root.Resolve<IViewScopeBuilder>().ForRequestViewState(viewState, new RequestContext(http.Object, new RouteData())).BeginScope();

            var rules = scope.Resolve<IModelServerRuleSet>().Rules.ToList();

            // Exactly one rule may carry this code, and its Validate must return false because the
            // warehouse was never tested.
            var notTested = Assert.Single(rules, r => Equals(r.Code, ModelServerValidationCode.WarehouseConnectionNotTested));
            Assert.False(notTested.Validate());
            Assert.DoesNotContain(rules, r => Equals(r.Code, ModelServerValidationCode.ModelServerNotAvailable));
        }
    }
}
