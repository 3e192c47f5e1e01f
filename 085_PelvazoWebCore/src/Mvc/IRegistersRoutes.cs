using System.Web.Routing;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Mvc
{
    /// <summary>
    /// Apps can configure custom routes by implementing this interface.  All implementations are registered automatically.
    /// </summary>
    [RegisterAllImplementations]
    public interface IRegistersRoutes
    {
        /// <summary>
        /// Implementations are discovered and registered automatically, so adding a class is enough
        /// to add its routes.
        /// </summary>
        void RegisterRoutes(RouteCollection routes);
    }
}
