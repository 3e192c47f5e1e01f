using System.Web.Mvc;

namespace GarmeFen.Portal.Filters
{
    /// <summary>
    /// An MVC action filter kept in the container (the portal's modules register them, the view scope adds its
    /// own) rather than put on controllers as an attribute. <see cref="ControllerFilterProvider"/> hands MVC every
    /// filter the controller's own scope resolves, so each one sees the request's services; a filter acts only
    /// on the actions whose marker (attribute) it looks for.
    /// </summary>
    public interface IControllerFilter : IActionFilter
    {
    }
}
