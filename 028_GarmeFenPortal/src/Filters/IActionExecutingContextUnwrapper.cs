/*
 * Extracts the IRequest from an MVC action-executing context.
 */
using System.Web.Mvc;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Filters
{
    public interface IActionExecutingContextUnwrapper
    {
        IRequest GetRequest(ActionExecutingContext context);
    }
}
