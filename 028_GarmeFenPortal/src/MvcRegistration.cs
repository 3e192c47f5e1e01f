/*
 * Exposes the process-wide ASP.NET MVC registries (global filters, controller builder, route
 * table, model binders, filter providers, virtual path providers) behind IMvcRegistration, so
 * startup code can register against an interface.
 */
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;

namespace GarmeFen.Portal;

public class MvcRegistration : IMvcRegistration
{
  /// <summary>
  /// One shared instance; every property reads the static registry on each access.
  /// </summary>
  public static readonly IMvcRegistration Default = new MvcRegistration();
  public GlobalFilterCollection GlobalFilters => System.Web.Mvc.GlobalFilters.Filters;
  public ControllerBuilder ControllerBuilder => ControllerBuilder.Current;
  public RouteCollection Routes => RouteTable.Routes;
  public ModelBinderDictionary ModelBinders => System.Web.Mvc.ModelBinders.Binders;
  public FilterProviderCollection FilterProviders => System.Web.Mvc.FilterProviders.Providers;
  public void RegisterVirtualPathProvider(VirtualPathProvider virtualPathProvider)
  {
    HostingEnvironment.RegisterVirtualPathProvider(virtualPathProvider);
  }
}
