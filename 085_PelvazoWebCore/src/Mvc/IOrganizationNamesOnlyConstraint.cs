using System.Web.Routing;

namespace Pelvazo.Web.Core.Mvc
{
    /// <summary>
    /// The route constraint on the "{organization}" segment: it accepts only the names of
    /// organizations, so other first segments fall through to the routes without one.
    /// </summary>
    public interface IOrganizationNamesOnlyConstraint : IRouteConstraint
    {
    }
}
