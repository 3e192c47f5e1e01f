using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal
{
    /// <summary>
    /// Runs an MVC controller action for the current HttpContext outside routing (Global's error handling hands the
    /// request to the Error controller this way): the parameters are passed as route values, which the action's
    /// model binding reads.
    /// </summary>
    [SingleInstance]
    public class ControllerExecutor
    {
        public void Execute(string controllerName, string action, IDictionary<string, dynamic> parameters, HttpContextBase httpContext)
        {
            var routeData = new RouteData();
            routeData.Values["controller"] = controllerName;
            routeData.Values["action"] = action;
            foreach (KeyValuePair<string, dynamic> parameter in parameters)
                routeData.Values[parameter.Key] = parameter.Value;

            var requestContext = new RequestContext(httpContext, routeData);
            IControllerFactory factory = ControllerBuilder.Current.GetControllerFactory();
            IController controller = factory.CreateController(requestContext, controllerName);
            try
            {
                controller.Execute(requestContext);
            }
            finally
            {
                factory.ReleaseController(controller);
            }
        }
    }
}
