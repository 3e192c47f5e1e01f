using System.Web.Mvc;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Filters
{
    /// <summary>
    /// Actions marked <see cref="LocalAccessOnlyAttribute"/> (on the action or its controller) answer only requests
    /// made from the server itself; others get 404 Not Found, as if the page weren't there.
    /// </summary>
    public class LocalOnlyAccessFilter : IControllerFilter
    {
        public void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (ControllerFilterAttributes.Find<LocalAccessOnlyAttribute>(filterContext.ActionDescriptor) != null
                && !filterContext.HttpContext.Request.IsLocal)
                filterContext.Result = new HttpNotFoundResult();
        }

        public void OnActionExecuted(ActionExecutedContext filterContext)
        {
        }
    }
}
