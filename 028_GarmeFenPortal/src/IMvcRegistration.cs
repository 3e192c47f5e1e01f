using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;

namespace GarmeFen.Portal;

/// <summary>
/// The MVC and hosting registries the portal's MVC start registers into (MvcRegistration.Default: the process-wide
/// ones).
/// </summary>
public interface IMvcRegistration
{
    GlobalFilterCollection GlobalFilters { get; }
    ControllerBuilder ControllerBuilder { get; }
    RouteCollection Routes { get; }
    ModelBinderDictionary ModelBinders { get; }
    FilterProviderCollection FilterProviders { get; }
    void RegisterVirtualPathProvider(VirtualPathProvider virtualPathProvider);
}
