/*
 * Returns as CSS the stylesheet of image classes produced by the injected builder.
 */
using System.Web.Mvc;
using GarmeFen.Portal.Helpers;
using Pelvazo.Primitives;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    public class ImageStylesController : Controller
    {
        private readonly AllImageClassesStyleSheetBuilder _imageClassesStyleSheetBuilder;

        public ImageStylesController(AllImageClassesStyleSheetBuilder imageClassesStyleSheetBuilder)
            => _imageClassesStyleSheetBuilder = imageClassesStyleSheetBuilder;

        [HttpGet]
        [PelvazoRoute(OrganizationRoute = true, AllowViewer = true)]
        [CacheForever("hash")]
        public ActionResult Css()
            => new ContentResult
               {
                   ContentType = "text/css",
                   Content = _imageClassesStyleSheetBuilder.Build().Content
               };
    }
}
