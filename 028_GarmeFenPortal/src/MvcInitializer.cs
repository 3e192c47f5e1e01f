using System.Collections.Generic;
using System.Web.Mvc;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Model;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal;

/// <summary>
/// Sets MVC up at the end of the start (Global): the portal's controller factory (controllers from the container),
/// the typed model binders, the routes every IRegistersRoutes registers, then the routes the controllers declare
/// through PelvazoRoute attributes. The controllers' container filters (IControllerFilter) join MVC's filter providers.
/// </summary>
[SingleInstance]
public class MvcInitializer(IControllerFactory controllerFactory,
                            IEnumerable<ITypedModelBinder> modelBinders,
                            IEnumerable<IRegistersRoutes> routeRegistrations,
                            IAttributedRouteCollector attributedRoutes,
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
    }
}
