#nullable enable

using System.Web.Mvc;
using System.Web.Routing;

namespace Pelvazo.Web.Core.Routing;

/// <summary>
/// <see cref="IRouteCollection"/> over the MVC route table: routes are mapped with MVC's MapRoute, so
/// they are handled by MVC.
/// </summary>
public class MvcRouteCollection : IRouteCollection
{
    private readonly RouteCollection _routes;

    public MvcRouteCollection(RouteCollection routes)
    {
        _routes = routes;
    }

    public Route MapRoute(string name, string url, object defaults) => _routes.MapRoute(name, url, defaults);

    public Route MapRoute(string name, string url, object defaults, object constraints) =>
        _routes.MapRoute(name, url, defaults, constraints);
}
