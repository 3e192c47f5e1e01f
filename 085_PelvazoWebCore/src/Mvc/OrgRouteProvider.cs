/*
 * Registers each route twice: once under an organization-name URL prefix and once without it, with
 * the unprefixed copy tagged to redirect to the organization route. The provider is registered as
 * a single shared instance, and OrgRouteWrapper lets callers apply further setup either to both
 * routes or to the prefixed one alone.
 */
using Pelvazo.Web.Core.Routing;
using Pelvazo.Collections;
using static Pelvazo.Web.Core.Mvc.RouteTokenExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Web.Routing;
using Autofac.AttributeExtensions;

namespace Pelvazo.Web.Core.Mvc
{
    [SingleInstance(As = new[] { typeof(IOrgRouteProvider) })]
    public class OrgRouteProvider : IOrgRouteProvider
    {
        public static readonly string RouteParameter = "organization";

        private readonly IOrganizationNamesOnlyConstraint _organizationNamesConstraint;

        public OrgRouteProvider(IOrganizationNamesOnlyConstraint organizationNamesConstraint)
        {
            _organizationNamesConstraint = organizationNamesConstraint;
        }

        public OrgRouteWrapper MapRouteWithOrganizationPrefix(IRouteCollection routes, string name, string url,
            object routeParams, IReadOnlyDictionary<string, IRouteConstraint> constraints = null)
        {
            // For example, url "reports/{id}" becomes "{organization}/reports/{id}" for the
            // prefixed route.
            var orgUrl = "{" + RouteParameter + "}/" + url;
            var dict = constraints?.ToDictionary(c=>c.Key, c=>(object)c.Value) ?? new Dictionary<string,object>();
            // orgConstraints is kept apart from dict so that only the prefixed route gets the
            // organization-name constraint.
            var orgConstraints = dict.ToDictionary();
            orgConstraints[RouteParameter] = _organizationNamesConstraint;

            var orgRoute = routes.MapRoute(name, orgUrl, routeParams, orgConstraints)
                .OrganizationInParams();
            // The redirect route is registered without a name and keeps only the caller's own
            // constraints.
            var redirectRoute = routes.MapRoute(null, url, routeParams, dict).RedirectToOrganizationRoute();
            return new OrgRouteWrapper(orgRoute, redirectRoute);
        }

    }

    public class OrgRouteWrapper
    {
        private Route _orgRoute;
        private Route _redirectRoute;

        public OrgRouteWrapper(Route orgRoute, Route redirectRoute)
        {
            _orgRoute = orgRoute;
            _redirectRoute = redirectRoute;
        }

        public OrgRouteWrapper With(System.Action<Route> action)
        {
            action(_orgRoute);
            action(_redirectRoute);
            return this;
        }

        /// <summary>
        /// Applies the action only to the prefixed route; the redirect route is left unchanged.
        /// </summary>
        public OrgRouteWrapper ForOrganizationRoute(System.Action<Route> action)
        {
            action(_orgRoute);
            return this;
        }


    }
}
