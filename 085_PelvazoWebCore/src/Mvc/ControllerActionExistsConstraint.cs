/*
 * Route constraint that accepts a request only when its controller value names a known controller
 * and its action value names one of that controller's canonical actions. The provider's
 * descriptors are read once, on the first Match call, into a case-insensitive map from controller
 * name to a set of action names, and later calls reuse that map. Match handles only the controller
 * and action parameters and rejects any other parameter name.
 */
using Pelvazo.Web.Core.Api;
using Pelvazo.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Routing;

namespace Pelvazo.Web.Core.Mvc
{
    public class ControllerActionExistsConstraint : IRouteConstraint
    {
        private const string ControllerParameter = "controller";
        private const string ActionParameter = "action";

        private readonly IControllerDescriptorProvider _controllerDescriptorProvider;
        /// <summary>
        /// Built lazily so descriptors are not enumerated until routing first needs them; Lazy's
        /// default mode makes that single build thread-safe.
        /// </summary>
        private readonly Lazy<Dictionary<string, HashSet<string>>> _controllerActions;

        public ControllerActionExistsConstraint(IControllerDescriptorProvider controllerDescriptorProvider)
        {
            _controllerDescriptorProvider = controllerDescriptorProvider;
            _controllerActions = new Lazy<Dictionary<string, HashSet<string>>>(FindAllControllerActions);
        }

        private Dictionary<string, HashSet<string>> FindAllControllerActions()
        {
            // ToDictionary throws if two descriptors share a controller name. Keys and action
            // names use an ordinal, case-insensitive comparison.
            return _controllerDescriptorProvider.ControllerDescriptors
                .ToDictionary(c => c.ControllerName, c =>
                    new HashSet<string>(c.GetCanonicalActions().Select(a => a.ActionName), StringComparer.OrdinalIgnoreCase),
                    StringComparer.OrdinalIgnoreCase
                );
        }

        public bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values,
            RouteDirection routeDirection)
        {
            switch (parameterName)
            {
                case ControllerParameter:
                    return _controllerActions.Value.ContainsKey(GetStringValue(values, ControllerParameter));
                case ActionParameter:
                    // The action is checked only within its own controller's set; when the
                    // controller lookup yields null the route is rejected.
                    var controllerActions = _controllerActions.Value.Get(GetStringValue(values, ControllerParameter));
                    if (controllerActions == null)
                    {
                        return false;
                    }
                    return controllerActions.Contains(GetStringValue(values, ActionParameter));
                default:
                    return false;
            }
        }

        private static string GetStringValue(RouteValueDictionary values, string parameter)
        {
            // A missing or non-string route value becomes the empty string, so the dictionary
            // lookups never receive a null key, which ContainsKey would throw on.
            return values[parameter] as string ?? string.Empty;
        }
    }
}
