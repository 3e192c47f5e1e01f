using System;
using System.Web.Routing;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The resource a request's view state is tied to: the "resourceId" route value, else the "ResourceId" request
    /// parameter; null when neither holds a Guid.
    /// </summary>
    public class RequestViewStateInfo(RequestContext requestContext) : IRequestViewStateInfo
    {
        public Guid? ResourceId =>
            Guid.TryParse(requestContext?.RouteData?.Values["resourceId"] as string ?? requestContext?.HttpContext?.Request["ResourceId"], out Guid id)
                ? id
                : null;

        /// <summary>
        /// The page key the request carries (the "pageKey" form or query value MVC services send, as PageKeyProvider
        /// reads it); null when it carries none.
        /// </summary>
        public Pelvazo.Web.Core.PageKey PageKey =>
            (requestContext?.HttpContext?.Request.Form["pageKey"] ?? requestContext?.HttpContext?.Request.QueryString["pageKey"]) is { } key
                ? new Pelvazo.Web.Core.PageKey(key)
                : null;
    }
}
