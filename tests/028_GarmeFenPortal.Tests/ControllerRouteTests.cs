/*
 * Builds the portal container, makes its type info manager the static instance, and runs
 * MvcInitializer against the global RouteTable.Routes with fresh builder, binder and filter
 * collections. Dispose clears those routes and restores the type info manager. The first test
 * saves two view states in one session and checks that each routed request reaches its controller
 * in the scope of the view state its ViewStateKey names. The second fakes HttpContext.Current for
 * a path with no organisation and checks the redirect URL and the ApiModel's action URLs.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.ViewStates;
using Moq;
using ModelName = ObmeDor.Core.DomainModel.ModelName;
using ModelState = ObmeDor.Core.DomainModel.ModelState;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    /// <summary>
    /// The controllers no PelvazoRoute names, reached through the routes MVC's start maps: "{organization}/{controller}/{action}".
    /// </summary>
    [Collection("PortalStatics")]
    public class ControllerRouteTests : IDisposable
    {
        /// <summary>
        /// The IOrganizations mock returns this organisation for the name "acme", which is the
        /// first path segment in every test path.
        /// </summary>
        private readonly Organization _acme = new() { Id = Guid.NewGuid(), Name = new LocalizableString("acme") };
        /// <summary>
        /// Saved before the constructor replaces the static, so Dispose can restore it.
        /// </summary>
        private readonly IResourceTypeInfoManager _typeInfos = ResourceTypeInfoManager.Instance;
        private readonly Pelvazo.DependencyInjection.IContainer _container;

        public ControllerRouteTests()
        {
            // The callback adds an organisations mock and an insecure resource service mock to the
            // portal's own registrations.
            _container = AdminPageScriptsTests.BuildPortalContainer(b =>
            {
                b.RegisterInstance(Mock.Of<IOrganizations>(o => o.GetOrganization("acme") == _acme)).As<IOrganizations>();
                b.RegisterInstance(Mock.Of<IInsecureResourceService>()).As<IInsecureResourceService>();
            });
            ResourceTypeInfoManager.Instance = _container.Resolve<IResourceTypeInfoManager>();
            var registration = new Mock<IMvcRegistration>();
            // Routes are the global RouteTable.Routes because the tests read route data from that
            // table. The other collections are new, so nothing else global is touched.
            registration.SetupGet(r => r.ControllerBuilder).Returns(new ControllerBuilder());
            registration.SetupGet(r => r.Routes).Returns(RouteTable.Routes);
            registration.SetupGet(r => r.ModelBinders).Returns(new ModelBinderDictionary());
            registration.SetupGet(r => r.FilterProviders).Returns(new FilterProviderCollection());
            _container.Resolve<MvcInitializer>().Initialize(registration.Object);
        }

        public void Dispose()
        {
            // Clearing leaves an empty table for the next test's initializer to map into.
            RouteTable.Routes.Clear();
            ResourceTypeInfoManager.Instance = _typeInfos;
        }

        // As MvcHandler runs a request: the route names the controller, the portal's factory makes it in the scope of the
        // request's view state (the session's view state the request names), as the organisation's route asks.
        [Fact]
        public void An_organisations_controller_action_reaches_its_controller_in_the_view_state_the_request_names()
        {
            // The override lasts until the method ends.
            using var organization = Organization.OverrideCurrent(_acme);
            var model = new ModelResource { Name = new LocalizableString("Sales"), Data = new ModelState(new ModelName(new LocalizableString("Sales"))) };
            // The model's view state comes from the factory keyed by ModelResource, under the key
            // "model".
            var modelView = _container.ResolveKeyed<IResourceViewStateFactory>(typeof(ModelResource)).Create(model, new ViewStateKey("model"));
            var explorerView = Mock.Of<IViewState>();
            // The session id matches the one the Http mock reports, so requests find these saved
            // view states.
            var session = _container.Resolve<Func<SessionId, ReadOnlySessionViewStateRepository>>()(new SessionId("session"));
            session.Save("explorer", explorerView);
            session.Save("model", modelView);

            // The same session holds both view states, and each request picks one by its
            // ViewStateKey value.
            Assert.IsType<ResourceExplorerController>(Controller("acme/ResourceExplorer/FetchChildren", "explorer", explorerView));
            Assert.IsType<ObmeDor.UI.Controllers.ModelController>(Controller("acme/Model/Load", "model", modelView));
            // An unknown action or an unknown controller yields no route data at all.
            Assert.Null(RouteTable.Routes.GetRouteData(Http("acme/ResourceExplorer/Missing")));
            Assert.Null(RouteTable.Routes.GetRouteData(Http("acme/Missing/Index")));
        }

        // The bare path carries the redirect Global follows, to the organisation's route; the ApiModel built for the
        // organisation gives the controller's actions under that route.
        [Fact]
        public void The_bare_path_redirects_to_the_organisations_route_whose_urls_the_organisations_api_model_lists()
        {
            using var organization = Organization.OverrideCurrent(_acme);
            var previous = HttpContext.Current;
            // A request for "ResourceExplorer/Index" with an empty query string. The finally block
            // restores the previous HttpContext.Current.
            HttpContext.Current = new HttpContext(new System.Web.Hosting.SimpleWorkerRequest("ResourceExplorer/Index", "", TextWriter.Null));
            try
            {
                var request = new AmbientRequestContext();
                // With no organisation segment, the route data carries the token that asks for a
                // redirect to the organisation's route.
                Assert.True(request.RouteData.HasToken(RouteTokens.ShouldRedirectToOrganizationRoute));
                Assert.Equal("/acme/ResourceExplorer/Index", _container.Resolve<OrganizationRedirection>().BuildRedirectUrl(request));

                // The request scope is built from the faked HttpContext.Current with empty route
                // data.
                var scope = _container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>().Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()));
                var explorer = ((ApiModel)scope.Resolve<ApiModelClientObjectBuilder>().Build()).Controllers.Single(c => c.Name == "ResourceExplorer");
                // The action URL is prefixed with the organisation's segment.
                Assert.Equal("/acme/ResourceExplorer/FetchChildren", explorer.Actions["FetchChildren"]);
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }

        private IController Controller(string path, string viewStateKey, IViewState viewState)
        {
            // The route must bind "acme" as the organisation and carry the has-organisation token.
            // The controller's own scope must then resolve the very view state instance saved
            // under the key, not a copy.
            var http = Http(path, viewStateKey);
            var route = RouteTable.Routes.GetRouteData(http);
            Assert.Equal("acme", route.Values["organization"]);
            Assert.True(route.DataTokens.ContainsKey(RouteTokens.RouteParamsHasOrganization));
            var controller = _container.Resolve<IControllerFactory>().CreateController(new RequestContext(http, route), (string)route.Values["controller"]);
            Assert.Same(viewState, _container.Resolve<IControllerScopeStore>().Get(controller).Resolve<IViewState>());
            return controller;
        }

        /// <summary>
        /// The request path is "~/" plus the path, with an empty PathInfo, empty form and query,
        /// and the ViewStateKey value. The session id is always "session", and Items is a new table
        /// for each call.
        /// </summary>
        private static HttpContextBase Http(string path, string viewStateKey = null) => Mock.Of<HttpContextBase>(h =>
            h.Request == Mock.Of<HttpRequestBase>(r => r.AppRelativeCurrentExecutionFilePath == "~/" + path && r.PathInfo == "" && r["ViewStateKey"] == viewStateKey
                                                       && r.Form == new NameValueCollection() && r.QueryString == new NameValueCollection())
            && h.Session == Mock.Of<HttpSessionStateBase>(s => s.SessionID == "session") && h.Server == Mock.Of<HttpServerUtilityBase>() && h.Items == new Hashtable());
    }
}
