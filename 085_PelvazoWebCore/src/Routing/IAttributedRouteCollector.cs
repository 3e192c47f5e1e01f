/*
 * Declares mapping routes declared through attributes into a route collection.
 */
namespace Pelvazo.Web.Core.Routing
{
    public interface IAttributedRouteCollector
    {
        void MapAttributedRoutes(IRouteCollection routes);
    }
}
