using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Controllers;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Filters
{
    /// <summary>
    /// Gives MVC the <see cref="IControllerFilter"/>s of the controller's lifetime scope (the one
    /// PortalControllerFactory made it in and keeps in the <see cref="IControllerScopeStore"/>); a controller the
    /// store doesn't know has none. Registered into MVC's filter providers at the start (MvcInitializer).
    /// </summary>
    [SingleInstance]
    public class ControllerFilterProvider : IFilterProvider
    {
        private readonly IControllerScopeStore _scopes;

        public ControllerFilterProvider(IControllerScopeStore scopes)
        {
            _scopes = scopes;
        }

        public IEnumerable<Filter> GetFilters(ControllerContext controllerContext, ActionDescriptor actionDescriptor)
        {
            ILifetimeScope scope;
            try
            {
                scope = _scopes.Get(controllerContext.Controller);
            }
            catch (KeyNotFoundException)
            {
                return Enumerable.Empty<Filter>();
            }
            return scope.Resolve<IEnumerable<IControllerFilter>>()
                        .Select(f => new Filter(f, FilterScope.Global, order: null))
                        .ToArray();
        }
    }
}
