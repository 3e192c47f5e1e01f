using System;
using System.Web.Mvc;
using GarmeFen.Portal.Helpers.Admin;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Filters
{
    /// <summary>
    /// Actions marked <see cref="SystemAdministratorsOnlyAttribute"/> (on the action or its controller) run only
    /// for a caller authorized for system administration; anyone else gets 403 Forbidden. The authorization is
    /// asked only for marked actions.
    /// </summary>
    public class AdministrationFilter : IControllerFilter
    {
        private readonly Lazy<ISystemAdministrationAuthorization> _authorization;

        public AdministrationFilter(Lazy<ISystemAdministrationAuthorization> authorization)
        {
            _authorization = authorization;
        }

        public void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (ControllerFilterAttributes.Find<SystemAdministratorsOnlyAttribute>(filterContext.ActionDescriptor) != null
                && !_authorization.Value.IsAuthorized)
                filterContext.Result = new HttpStatusCodeResult(403);
        }

        public void OnActionExecuted(ActionExecutedContext filterContext)
        {
        }
    }
}
