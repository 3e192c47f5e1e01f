/*
 * Builds a container from the portal's published assemblies, with the OLAP data source's view
 * module keyed by its resource type, then opens a view state scope for one request and checks what
 * the scope resolves.
 */
using System.Linq;
using System.Web;
using System.Web.Routing;
using GarmeFen.Resources.DataSources;
using GarmeFen.Portal.Filters;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Modules;
using Moq;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ViewScopeTests
    {
        // A controller's scope (ControllerScopeFactory -> IViewStateScopeFactory) holds the request's view state with
        // its lock filter and its resource, and the resource type's keyed view module has configured the view.
        [Fact]
        public void ControllerViewScopeResolvesItsViewStateAndResourceView()
        {
            var builder = new AutofacContainerBuilder();
            var assemblies = StartTests.PortalAssemblies();
            builder.RegisterAttributedClasses(assemblies.Assemblies.ToArray());
            builder.DefaultRegistrations(assemblies);
            // Because the module is keyed by resource type, the scope picks it for an
            // OlapDataSource resource.
            builder.RegisterType<OlapDataSourceModule>().Keyed(typeof(OlapDataSource), typeof(IViewModule));
            var container = builder.Build();

            // Only the instance's identity is checked, so its fields can stay unset.
            var resource = (OlapDataSource)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(OlapDataSource)); // no resource type registry here
            var viewState = Mock.Of<IResourceViewState>(v => v.Resource == resource && v.ViewStateKey == new ViewStateKey("v1"));
            // The request is a mocked HTTP context with a mocked Server, placed in an empty route.
            var request = new RequestContext(Mock.Of<HttpContextBase>(h => h.Server == Mock.Of<HttpServerUtilityBase>()), new RouteData());

            using (var scope = container.Resolve<IViewStateScopeFactory>().Create(viewState, request))
            {
                // The same instances come back, so the scope hands out the view state and its
                // resource as given rather than building new ones.
                Assert.Same(viewState, scope.Resolve<IViewState>());
                Assert.Same(resource, scope.Resolve<OlapDataSource>());
                Assert.Contains(scope.Resolve<System.Collections.Generic.IEnumerable<IControllerFilter>>(), f => f is ViewStateLockFilter);
                // The view info is typed by the resource's type.
                Assert.IsType<ResourceViewInfo<OlapDataSource>>(scope.Resolve<IResourceViewInfo>());
            }
        }
    }
}
