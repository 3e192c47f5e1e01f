/*
 * Creates a dependency injection lifetime scope for one routed request.
 */
using System.Web.Routing;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules
{
    public interface IRequestScopeFactory
    {
        ILifetimeScope Create(RequestContext request);
    }
}
