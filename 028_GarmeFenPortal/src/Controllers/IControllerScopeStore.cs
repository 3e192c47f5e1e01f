/*
 * Keeps a lifetime scope for each controller instance, with Set, Get and Release all keyed by the
 * controller.
 */
using System.Web.Mvc;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Controllers
{
	public interface IControllerScopeStore
	{
		ILifetimeScope Get(IController controller);
		void Set(IController controller, ILifetimeScope scope);
		void Release(IController controller);
	}
}
