using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web.Http.Routing;
using System.Web.Routing;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// The route an MVC request matched, read-only: its values and the tokens of its route.
    /// </summary>
    public class MvcRouteData : IRouteData
    {
        public MvcRouteData(RouteData routeData)
        {
            Values = ReadOnly(routeData.Values);
            DataTokens = ReadOnly(routeData.DataTokens);
        }

        public IReadOnlyDictionary<string, object> Values { get; }
        public IReadOnlyDictionary<string, object> DataTokens { get; }
        public bool IsWebApiRoute => false;

        internal static IReadOnlyDictionary<string, object> ReadOnly(IDictionary<string, object> values) =>
            new ReadOnlyDictionary<string, object>(values?.ToDictionary(v => v.Key, v => v.Value) ?? new Dictionary<string, object>());
    }

    /// <summary>
    /// The route a Web API request matched, read-only: its values and the tokens of its route.
    /// </summary>
    public class WebApiRouteData : IRouteData
    {
        public WebApiRouteData(IHttpRouteData routeData)
        {
            Values = MvcRouteData.ReadOnly(routeData.Values);
            DataTokens = MvcRouteData.ReadOnly(routeData.Route?.DataTokens);
        }

        public IReadOnlyDictionary<string, object> Values { get; }
        public IReadOnlyDictionary<string, object> DataTokens { get; }
        public bool IsWebApiRoute => true;
    }
}
