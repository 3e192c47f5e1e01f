/*
 * Declares route mapping by name, URL pattern and defaults, with an overload that also takes
 * constraints.
 */
using System.Web.Routing;

namespace Pelvazo.Web.Core.Routing
{
    public interface IRouteCollection
    {
        Route MapRoute(string name, string url, object defaults);
        Route MapRoute(string name, string url, object defaults, object constraints);
    }
}
