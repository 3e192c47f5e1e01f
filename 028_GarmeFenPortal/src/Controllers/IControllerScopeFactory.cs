/*
 * Creates a dependency injection lifetime scope for a controller type within one routed request.
 */
using System.Web.Routing;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Controllers;

public interface IControllerScopeFactory
{
	ILifetimeScope Create(System.Type controllerType, RequestContext requestContext);
}
