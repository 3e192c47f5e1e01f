/*
 * Declares a service that maps a named route with an organization prefix onto a route collection
 * and returns the result as an OrgRouteWrapper.
 */
using System.Collections.Generic;
using System.Web.Routing;
using Pelvazo.Web.Core.Routing;

namespace Pelvazo.Web.Core.Mvc
{
    public interface IOrgRouteProvider
    {
        /// <summary>
        /// Constraints are optional and default to null.
        /// </summary>
        OrgRouteWrapper MapRouteWithOrganizationPrefix(IRouteCollection routes, string name, string url, object routeParams, IReadOnlyDictionary<string, IRouteConstraint> constraints = null);
    }
}
