/*
 * Typed readers for route values and data tokens that return default(T) when the route data, its
 * dictionary or the key is absent.
 */
using System.Web.Routing;

namespace Pelvazo.Web.Core
{
    public static class WebCoreRouteExtensions
    {
        public static T GetValue<T>(this RouteData routeData, string key)
        {
            if (routeData == null)
                return default!;

            if (routeData.Values == null ||
                !routeData.Values.TryGetValue(key, out var value))
            {
                return default!;
            }

            // A stored value of another type throws InvalidCastException, and a null value read as
            // a value-type T throws NullReferenceException.
            return (T)value;
        }

        public static T GetDataToken<T>(this RouteData routeData, string key)
        {
            if (routeData == null)
                return default!;

            if (routeData.DataTokens == null ||
                !routeData.DataTokens.TryGetValue(key, out var value))
            {
                return default!;
            }

            return (T)value;
        }
    }
}
