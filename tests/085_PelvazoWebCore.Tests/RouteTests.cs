/*
 * Checks that AttributedRouteCollector turns PelvazoRoute attributes on controllers into ASP.NET
 * routes. Controller descriptors come from IControllerDescriptorProvider, and organization routes
 * are constrained by IOrganizationNamesOnlyConstraint. Each test resolves paths through
 * FakeHttpContext and reads the route values and data tokens. It covers controller flags inherited
 * by actions, organization-prefixed and plain routes, catch-all templates, and an action without
 * an attribute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    /// <summary>
    /// Controller-level AllowAnonymous, expected as a data token on this controller's action
    /// routes, Export included.
    /// </summary>
    [PelvazoRoute(AllowAnonymous = true)]
    public class ReportsController : Controller
    {
        /// <summary>
        /// Matched as "acme/Favorites" with the organization value, and also as plain "Favorites"
        /// carrying a redirect token; AllowViewer adds the viewers-access token.
        /// </summary>
        [PelvazoRoute("Favorites", OrganizationRoute = true, AllowViewer = true)]
        public ActionResult Favorites() => null;

        /// <summary>
        /// Matched under the controller name, as "Reports/Blob/..."; the catch-all takes the
        /// remaining segments, slashes included, and LowLogLevel becomes a data token.
        /// </summary>
        [PelvazoRoute("/Blob/{*resourcePath}", LowLogLevel = true)]
        public ActionResult Blob(string resourcePath) => null;

        /// <summary>
        /// No attribute, yet "Reports/Export" must still route here with the controller's
        /// AllowAnonymous token.
        /// </summary>
        public ActionResult Export() => null;
    }

    /// <summary>
    /// Null template with AllowPreStartup; the second test expects the action route to map under
    /// "Setup/" and carry the pre-startup token.
    /// </summary>
    [PelvazoRoute(null, AllowPreStartup = true)]
    public class SetupController : Controller
    {
        /// <summary>
        /// Catch-all under the controller name, so "Setup/Initialization" maps to Index with path
        /// "Initialization".
        /// </summary>
        [PelvazoRoute("/{*path}", RouteName = "Setup")]
        public ActionResult Index() => null;
    }

    public class RouteTests
    {
        private class Controllers : IControllerDescriptorProvider
        {
            public IEnumerable<ControllerDescriptor> ControllerDescriptors => [new ReflectedControllerDescriptor(typeof(ReportsController))];
        }

        private class KnownOrganizations : IOrganizationNamesOnlyConstraint
        {
            /// <summary>
            /// Accepts only the organization value "acme", so "other/Favorites" finds no route.
            /// </summary>
            public bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values, RouteDirection routeDirection) =>
                (string)values[parameterName] == "acme";
        }

        /// <summary>
        /// Resolves a path to its RouteData, or null when no route matches.
        /// </summary>
        private static RouteData Route(RouteCollection routes, string path) => routes.GetRouteData(new FakeHttpContext(path));

        [Fact]
        public void Route_attributes_become_routes_with_their_tokens_and_constraints()
        {
            // With RouteExistingFiles true, routing does not first check whether the path is a
            // file on disk.
            var routes = new RouteCollection { RouteExistingFiles = true };
            new AttributedRouteCollector(new Controllers(), new OrgRouteProvider(new KnownOrganizations()))
                .MapAttributedRoutes(new MvcRouteCollection(routes));

            var favorites = Route(routes, "acme/Favorites");
            Assert.Equal(new object[] { "Reports", "Favorites", "acme" }, new[] { "controller", "action", "organization" }.Select(k => favorites.Values[k]));
            Assert.True(favorites.DataTokens.ContainsKey(RouteTokens.AllowViewersAccess) && favorites.DataTokens.ContainsKey(RouteTokens.RouteParamsHasOrganization));
            // Without an organization segment the same action still matches, marked for redirect
            // to its organization route.
            Assert.True(Route(routes, "Favorites").DataTokens.ContainsKey(RouteTokens.ShouldRedirectToOrganizationRoute));
            Assert.Null(Route(routes, "other/Favorites"));

            var blob = Route(routes, "Reports/Blob/Sales/Q1");
            Assert.Equal("Sales/Q1", blob.Values["resourcePath"]);
            Assert.True(blob.DataTokens.ContainsKey(RouteTokens.LowLogLevel));

            var export = Route(routes, "Reports/Export");
            Assert.Equal("Export", export.Values["action"]);
            Assert.True(export.DataTokens.ContainsKey(RouteTokens.AllowAnonymous));
            // An unknown action under the controller name finds no route.
            Assert.Null(Route(routes, "Reports/Missing"));
        }

        [Fact]
        public void An_action_route_named_after_its_controller_maps_and_takes_the_controllers_access_flags()
        {
            var routes = new RouteCollection { RouteExistingFiles = true };
            new AttributedRouteCollector(new SetupControllers(), new OrgRouteProvider(new KnownOrganizations()))
                .MapAttributedRoutes(new MvcRouteCollection(routes));

            var initialization = Route(routes, "Setup/Initialization");
            Assert.Equal(new object[] { "Index", "Initialization" }, new[] { "action", "path" }.Select(k => initialization.Values[k]));
            Assert.True(initialization.DataTokens.ContainsKey(RouteTokens.AllowPreStartup));
        }

        private class SetupControllers : IControllerDescriptorProvider
        {
            public IEnumerable<ControllerDescriptor> ControllerDescriptors => [new ReflectedControllerDescriptor(typeof(SetupController))];
        }
    }
}
