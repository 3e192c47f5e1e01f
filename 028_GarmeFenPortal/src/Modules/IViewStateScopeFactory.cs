/*
 * Creates a lifetime scope from a view state together with the routed request; the request scope
 * factory takes only the request.
 */
using System.Web.Routing;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules
{
    public interface IViewStateScopeFactory
    {
        ILifetimeScope Create(IViewState viewState, RequestContext request);
    }
}
