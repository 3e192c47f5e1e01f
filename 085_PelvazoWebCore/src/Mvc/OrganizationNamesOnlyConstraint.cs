/*
 * A route constraint that checks the organization segment against the stored organizations.
 */
using System.Web;
using System.Web.Routing;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;

namespace Pelvazo.Web.Core.Mvc
{
    /// <summary>
    /// Accepts the "{organization}" segment only when an organization of that name is stored.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IOrganizationNamesOnlyConstraint) })]
    public class OrganizationNamesOnlyConstraint : IOrganizationNamesOnlyConstraint
    {
        private readonly IOrganizations _organizations;

        public OrganizationNamesOnlyConstraint(IOrganizations organizations)
        {
            _organizations = organizations;
        }

        // Short-circuits in order: a missing key, a value that is not a string, or an empty string
        // fails before the store is asked. The check runs the same way for incoming requests and
        // for URL generation, because routeDirection is not read.
        public bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values, RouteDirection routeDirection) =>
            values.TryGetValue(parameterName, out var value) && value is string name && name.Length > 0 && _organizations.GetOrganization(name) != null;
    }
}
