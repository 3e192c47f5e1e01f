/*
 * Serves built-in images by name. View sends favicon requests on to the branding URL, routes ids
 * ending in .svg or .png (in any letter case) to the matching reader, and throws
 * UnsupportedImageFormatException for anything else. SVGs are read as text from embedded resources
 * across the provider's assemblies, and the first non-empty match is used. PNGs are read as bytes
 * from the assembly that the id resolves to. The route accepts anonymous and pre-startup requests,
 * and responses are cached by id.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using GarmeFen.Core;
using GarmeFen.Portal.Helpers.Branding;
using Pelvazo.Collections;
using Pelvazo.Reflection;
using Pelvazo.Reflection.Assemblies;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [PelvazoRoute(LowLogLevel = true)]
    public class SystemImageController : Controller
    {
        private readonly IBranding branding;
        private readonly IPelvazoAssemblyProvider pelvazoAssemblyProvider;
        private readonly IEmbeddedTextReader embeddedTextReader;

        public SystemImageController(IBranding branding, IPelvazoAssemblyProvider pelvazoAssemblyProvider, IEmbeddedTextReader embeddedTextReader)
        {
            this.branding = branding;
            this.pelvazoAssemblyProvider = pelvazoAssemblyProvider;
            this.embeddedTextReader = embeddedTextReader;
        }

        [HttpGet, CacheForever("id"), PelvazoRoute("Image/{id}/", AllowAnonymous = true, AllowPreStartup = true)]
        public ActionResult View(string id)
        {
            // This is an exact, case-sensitive match, so "FAVICON.ICO" falls through to the
            // extension checks and ends in the exception.
            if (id == "favicon.ico") return Redirect(branding.FavIconUrl);

            if (id.EndsWith(".svg", StringComparison.OrdinalIgnoreCase)) return Svg(id);
            if (id.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) return Png(id);

            throw new UnsupportedImageFormatException("Unsupported format for image: "+id);
        }

        private ContentResult Svg(string id)
        {
            // Assemblies are searched in the order the provider gives them; null or empty texts
            // are skipped and the first remaining one is used.
            var svg = pelvazoAssemblyProvider.Assemblies.Select(a => embeddedTextReader.GetText(a, id)).NotNullOrEmpty().FirstOrDefault();
            return Content(svg, "image/svg+xml");
        }

        private FileContentResult Png(string id)
        {
            // The id selects the assembly that holds the resource, and the bytes are then read
            // from that assembly under the same id.
            var resource = id.GetAssemblyForResource();
            var bytes = resource.GetEmbeddedResourceBytes(id);
            return File(bytes, "image/png");
        }
    }

    /// <summary>
    /// Thrown by View for any id that is not the favicon and does not end in .svg or .png.
    /// </summary>
    public class UnsupportedImageFormatException : Exception
    {
        public UnsupportedImageFormatException(string message) : base(message)
        {
        }
    }
}
