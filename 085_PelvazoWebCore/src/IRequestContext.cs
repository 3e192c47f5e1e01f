/*
 * Bundles the request, response, route data, session and a per-request item dictionary. Two flags
 * show whether a context is available and whether it is a fake HTTP context.
 */
using System.Collections;
using System.Security.Principal;

namespace Pelvazo.Web.Core
{
    public interface IRequestContext
    {
        bool                    IsAvailable { get; }
        IRequest                Request { get; }
        IResponse               Response { get; }
        IRouteData              RouteData { get; }
        System.Web.HttpSessionStateBase Session { get; }
        IDictionary             Items { get; }
        bool                    IsFakeHttpContext { get; }
    }
}
