/*
 * Serves a plain-text robots body that bars all crawlers from every path.
 */
using System.Web.Mvc;

namespace GarmeFen.Portal.Controllers;

public class RobotsController : Controller
{
    [HttpGet]
    public ActionResult Index() => Content("User-agent: *\nDisallow: /", "text/plain");
}
