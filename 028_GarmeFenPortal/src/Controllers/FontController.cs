/*
 * Serves a CSS stylesheet of font faces built from the injected font source, and the font files
 * that stylesheet points to. Css renders a partial view over one view model per font. Each model
 * maps every format of its font to a URL of the Get action carrying that format's id, so the
 * generated CSS links back into this controller. Get looks a font up by that id and streams its
 * data with its MIME type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using GarmeFen.Core.Fonts;
using GarmeFen.Portal.Models;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [PelvazoRoute(AllowAnonymous = true, AllowPreStartup = true, LowLogLevel = true)]
    public class FontController : Controller
    {
        private readonly IFontSource _fontSource;

        public FontController(IFontSource fontSource) => _fontSource = fontSource;

        [HttpGet]
        public ActionResult Css()
        {
            HttpContext.Response.ContentType = "text/css";
            return PartialView(AllFonts);
        }

        [HttpGet]
        [CacheForever("id")]
        public FileResult Get(string id)
        {
            var font = _fontSource.GetFont(id);
            return new FileStreamResult(font.DataStream, font.MimeType);
        }

        private IEnumerable<FontViewModel> AllFonts
            => _fontSource.AllFonts.Select(CreateFontFace);

        /// <summary>
        /// ToDictionary throws if two formats of one font share the same Format value, so each
        /// format may appear only once per font.
        /// </summary>
        private FontViewModel CreateFontFace(IFont font)
            => new()
               {
                   FontFamily = font.FontFamily,
                   FontCssStyle = font.FontCssStyle,
                   UriForFormat = font.Formats
                                      .ToDictionary(f => f.Format,
                                                    f => Url.Action("Get", new { id = f.Id })),
                   UnicodeRange = font.UnicodeRange
                                      .ToList()
               };
    }
}
