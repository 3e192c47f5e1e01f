/*
 * Turns the route attributes on MVC controllers and actions into entries in the route table.
 * MapAttributedRoutes walks every controller: it first maps each action attribute to its own
 * route, then each controller attribute to a generic action route. Both go through Map, which
 * chooses between the organization-prefixed and the plain registration and then calls SetTokens to
 * copy the attribute's flags onto the route. Url builds the URL pattern from the attribute's path
 * in both cases.
 */
#nullable enable

using System.Web.Mvc;
using System.Web.Routing;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;

namespace Pelvazo.Web.Core.Routing;

/// <summary>
/// Maps the routes that controllers declare with <see cref="PelvazoRouteAttribute"/>: one route per
/// attribute on an action, and for an attribute on a controller one "Controller/{action}" route whose
/// action must be one of that controller's (<see cref="ControllerActionExistsConstraint"/>). Organization
/// routes go through <see cref="IOrgRouteProvider"/>; the attribute's flags become route data tokens.
/// </summary>
[SingleInstance(As = new[] { typeof(IAttributedRouteCollector) })]
public class AttributedRouteCollector : IAttributedRouteCollector
{
    private readonly IControllerDescriptorProvider _controllerDescriptorProvider;
    private readonly IOrgRouteProvider _orgRouteProvider;

    public AttributedRouteCollector(IControllerDescriptorProvider controllerDescriptorProvider, IOrgRouteProvider orgRouteProvider)
    {
        _controllerDescriptorProvider = controllerDescriptorProvider;
        _orgRouteProvider = orgRouteProvider;
    }

    public void MapAttributedRoutes(IRouteCollection routes)
    {
        // Action routes are added before the controller's generic "{action}" route. ASP.NET tries
        // routes in the order they were added, so an action's own URL wins over the generic
        // pattern.
        foreach (var controller in _controllerDescriptorProvider.ControllerDescriptors)
        {
            var controllerName = controller.ControllerName;
            var controllerAttributes = controller.GetCustomAttributes(typeof(PelvazoRouteAttribute), true).Cast<PelvazoRouteAttribute>().ToList();
            foreach (var action in controller.GetCanonicalActions())
            {
                var attributes = action.GetCustomAttributes(typeof(PelvazoRouteAttribute), true).Cast<PelvazoRouteAttribute>().ToList();
                for (var i = 0; i < attributes.Count; i++)
                {
                    var attribute = attributes[i];
                    // Without an explicit RouteName the names are numbered per action. For
                    // example, the Edit action of the Orders controller with two attributes gives
                    // "Orders.Edit" and "Orders.Edit.1", which keeps route names unique.
                    var name = attribute.RouteName ?? controllerName + "." + action.ActionName + (i == 0 ? "" : "." + i);
                    var url = Url(attribute.Path, controllerName, action.ActionName);
                    // The controller's attributes are passed along so that their anonymous and
                    // pre-startup flags also apply to this action route.
                    Map(routes, attribute, name, url, new { controller = controllerName, action = action.ActionName }, null, controllerAttributes);
                }
            }

            for (var i = 0; i < controllerAttributes.Count; i++)
            {
                var attribute = controllerAttributes[i];
                // "Controller.{action}": a bare controller name is taken by an action route named after it (AdminController's "Admin").
                var name = attribute.RouteName ?? controllerName + ".{action}" + (i == 0 ? "" : "." + i);
                // A null path gives "Orders/{action}", a path "/sub" gives "Orders/sub/{action}",
                // and a path "x" gives "x/{action}".
                var url = (attribute.Path == null ? controllerName : Url(attribute.Path, controllerName, null)) + "/{action}";
                var constraints = new Dictionary<string, IRouteConstraint>
                {
                    ["action"] = new ControllerActionExistsConstraint(_controllerDescriptorProvider)
                };
                // Index is the default action, so "Orders" alone reaches Orders.Index; no
                // controller attributes are passed, so only this attribute's own flags apply.
                Map(routes, attribute, name, url, new { controller = controllerName, action = "Index" }, constraints);
            }
        }
    }

    // Builds the URL pattern from the attribute path. A null path gives "Orders/Edit" (with a null
    // action, "Orders/"). A path starting with "/" is appended to the controller name and its
    // trailing slashes are dropped, so "/{id}/" becomes "Orders/{id}" and "/" becomes "Orders".
    // Any other path is used as written, without the controller name.
    private static string Url(string? path, string controllerName, string? actionName)
    {
        if (path == null)
            return controllerName + "/" + actionName;
        if (path.StartsWith("/"))
            return (controllerName + path).TrimEnd('/');
        return path;
    }

    private void Map(IRouteCollection routes, PelvazoRouteAttribute attribute, string name, string url, object defaults,
        IReadOnlyDictionary<string, IRouteConstraint>? constraints, IReadOnlyList<PelvazoRouteAttribute>? controllerAttributes = null)
    {
        if (attribute.OrganizationRoute)
        {
            // Organization routes are registered only through the provider and the method returns,
            // so a route is never mapped both with and without the prefix.
            _orgRouteProvider.MapRouteWithOrganizationPrefix(routes, name, url, defaults, constraints)
                .With(route => SetTokens(route, attribute, controllerAttributes));
            return;
        }

        // MapRoute takes constraints as an object dictionary, so the typed constraints are copied
        // into a RouteValueDictionary.
        var route = constraints == null
            ? routes.MapRoute(name, url, defaults)
            : routes.MapRoute(name, url, defaults, new RouteValueDictionary(constraints.ToDictionary(c => c.Key, c => (object)c.Value)));
        SetTokens(route, attribute, controllerAttributes);
    }

    // Each flag that is set calls its route extension; a flag that is not set does nothing, so
    // these tokens can only widen a route's settings, never remove them.
    private static void SetTokens(Route route, PelvazoRouteAttribute attribute, IReadOnlyList<PelvazoRouteAttribute>? controllerAttributes)
    {
        if (attribute.AllowViewer) route.AllowViewersAccess();
        // As the API routes do (PelvazoApiRouteBaseAttribute): the controller's access flags widen each of its action
        // routes (AdminController's pre-start admin pages under "Admin/{*path}").
        if (attribute.AllowAnonymous || controllerAttributes?.Any(c => c.AllowAnonymous) == true) route.AllowAnonymous();
        if (attribute.AllowPreStartup || controllerAttributes?.Any(c => c.AllowPreStartup) == true) route.AllowPreStartup();
        if (attribute.BypassIdentityValidation) route.BypassIdentityValidation();
        if (attribute.EntryPath) route.EntryPath();
        if (attribute.CanBeEmbedded) route.CanBeEmbedded();
        if (attribute.NoAntiForgery) route.NoAntiForgery();
        if (attribute.AllowApiUser) route.AllowApiUser();
        if (attribute.SingleOrganization) route.SingleOrganization();
        if (attribute.NewUserSetup) route.NewUserSetup();
        if (attribute.LowLogLevel) route.LowLogLevel();
        if (attribute.MicrosoftAppAuth) route.MicrosoftAppAuth();
    }
}
