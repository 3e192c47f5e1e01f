using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Model;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal;

/// <summary>
/// Sets MVC up at the end of the start (Global): the portal's controller factory (controllers from the container),
/// the typed model binders, the routes every IRegistersRoutes registers, then the routes the controllers declare
/// through PelvazoRoute attributes, and last "{organization}/{controller}/{action}" for every controller's own actions
/// (the bare "{controller}/{action}" redirects to it). The controllers' container filters (IControllerFilter) join MVC's
/// filter providers.
/// </summary>
[SingleInstance]
public class MvcInitializer(IControllerFactory controllerFactory,
                            IEnumerable<ITypedModelBinder> modelBinders,
                            IEnumerable<IRegistersRoutes> routeRegistrations,
                            IAttributedRouteCollector attributedRoutes,
                            IOrgRouteProvider orgRoutes,
                            IControllerDescriptorProvider controllerDescriptors,
                            Filters.ControllerFilterProvider controllerFilters)
{
    public void Initialize(IMvcRegistration registration)
    {
        registration.ControllerBuilder.SetControllerFactory(controllerFactory);
        registration.FilterProviders.Add(controllerFilters);

        foreach (ITypedModelBinder modelBinder in modelBinders)
            registration.ModelBinders[modelBinder.BoundType] = modelBinder;

        foreach (IRegistersRoutes routeRegistration in routeRegistrations)
            routeRegistration.RegisterRoutes(registration.Routes);
        attributedRoutes.MapAttributedRoutes(new MvcRouteCollection(registration.Routes));

        var actionExists = new ControllerActionExistsConstraint(controllerDescriptors);
        orgRoutes.MapRouteWithOrganizationPrefix(new MvcRouteCollection(registration.Routes), "{controller}.{action}", "{controller}/{action}", null,
            new Dictionary<string, IRouteConstraint> { ["controller"] = actionExists, ["action"] = actionExists });
    }
}
