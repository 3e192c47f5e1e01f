using System;
using System.Linq;
using System.Reflection;
using System.Web.Routing;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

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

        /// <summary>
        /// The view state the request works on (the "ViewStateKey" request parameter); empty when it carries none.
        /// </summary>
        public ViewStateKey ViewStateKey => new ViewStateKey(requestContext?.HttpContext?.Request["ViewStateKey"] ?? string.Empty);

        /// <summary>
        /// The Web Forms state pocket the request works on (the "StatePocketKey" request parameter); null when it carries none.
        /// </summary>
        public string StatePocketKey => requestContext?.HttpContext?.Request["StatePocketKey"];

        /// <summary>
        /// A missing view state is made anew only for a resource and only by an action marked [CreateNewViewState]
        /// (one that loads the resource's view); other requests on a view state the user removed are refused.
        /// </summary>
        public bool CanCreateViewState(Type controllerType) =>
            ResourceId.HasValue
            && requestContext?.RouteData?.Values["action"] is string action
            && controllerType.GetMethods(BindingFlags.Instance | BindingFlags.Public)
                             .Any(m => string.Equals(m.Name, action, StringComparison.OrdinalIgnoreCase)
                                       && m.IsDefined(typeof(CreateNewViewStateAttribute), true));
    }
}
