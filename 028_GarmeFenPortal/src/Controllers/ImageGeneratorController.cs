/*
 * Serves rendered images named by a resource file name plus extra query parameters, and turns
 * image URLs found in content back into binary resources. Generate caches each blob in the shared
 * cache, keyed by the request's full query string. ImageHandler matches either the generator URL
 * form or the Image/View form with regexes. It then splits out the file name and parameters. Names
 * that parse as a Guid render a persisted blob. Any other name is treated as an embedded assembly
 * resource. A name that yields no blob raises FormatException.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.ImageRenderers;
using GarmeFen.Resources.Blobs;
using Pelvazo.Caching;
using Pelvazo.Reflection;
using Pelvazo.Security;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Routing;
using UrlParameter = Pelvazo.Web.Core.UrlParameter;

namespace GarmeFen.Portal.Controllers
{
    [PelvazoRoute(null, AllowAnonymous = true, LowLogLevel = true)]
    [SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
    [Lock(LockType.ReadOnly)]
    public class ImageGeneratorController : Controller
    {
        /// <summary>
        /// The regex in ImageHandler is built from this path and from ResourceNameKey, so renaming
        /// either changes which URLs ResourceFromUrl recognizes.
        /// </summary>
        internal const string ImageGeneratorHandler = "ImageGenerator/Generate";
        internal const string ResourceNameKey = "ResourceFileName";

        internal static string ImageGeneratorHandlerPath => VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath) + ImageGeneratorHandler;

        [HttpGet]
        [CacheForever("*")]
        public FileResult Generate(string resourceFileName)
        {
            var context = System.Web.HttpContext.Current;
            // Example key: the full type name followed by "ResourceFileName=logo.png&w=10".
            // Requests whose query strings differ in any way, even only in parameter order, get
            // separate cache entries.
            var cachekey = typeof(ImageGeneratorController).ToString() + context.Request.QueryString?.ToString();
            var img = CacheProvider.Shared[cachekey] as ImageBlob ?? GenerateRenderableBlob(context, resourceFileName);
            if (img != null)
            {
                // The entry is inserted again on a cache hit as well, with a manual dependency, so
                // it stays until it is removed explicitly.
                CacheProvider.Shared.Insert(cachekey, img, CacheDependencies.Manual);
                byte[] buffer = img.GetImageData();

                return File(buffer, img.MimeType);
            }

            return null;
        }

        private static ImageBlob GenerateRenderableBlob(System.Web.HttpContext context, string resourceFileName)
        {
            // Every query key except the resource name itself becomes a render argument, and empty
            // keys are dropped. Values are read from Request.Params, which also includes form,
            // cookie and server-variable values.
            var resourceUrlParams = new NameValueCollection(context.Request.QueryString).AllKeys.Where(k => k != ResourceNameKey).Where(k => k.IsNotEmpty());
            var arguments = resourceUrlParams.Select(k => new UrlParameter(k, context.Request.Params[k])).ToList();
            return ImageHandler.GenerateRenderableBlob(resourceFileName, arguments);
        }
    }

    public static class ImageHandler
    {
        /// <summary>
        /// The lookbehind needs "ImageGenerator/Generate?ResourceFileName=" right before the match.
        /// For ".../ImageGenerator/Generate?ResourceFileName=a.png&amp;w=10", FileName is "a.png"
        /// and Params is "&amp;w=10".
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex ImageGeneratorRegex = new System.Text.RegularExpressions.Regex($@"(?<={ImageGeneratorController.ImageGeneratorHandler}\?{ImageGeneratorController.ResourceNameKey}=)(?<FileName>[^&]*)(?<Params>.*)", System.Text.RegularExpressions.RegexOptions.Compiled);
        /// <summary>
        /// This captures the path segment after "Image/View/" up to the next slash; no parameters
        /// are taken from this form.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex ImageControllerRegex = new System.Text.RegularExpressions.Regex(@"(?<=Image/View/)(?<FileName>[^/]*)", System.Text.RegularExpressions.RegexOptions.Compiled);

        public static PelvazoWebResource ResourceFromUrl(string imageUrl)
        {
            // Generator URLs are HTML-decoded because they may appear with "&amp;" in markup. The
            // image-view form is URL-decoded and only tried when the first form gives no resource.
            return ResourceFromUrl(ImageGeneratorRegex, HttpUtility.HtmlDecode(imageUrl))
                ?? ResourceFromUrl(ImageControllerRegex, HttpUtility.UrlDecode(imageUrl));
        }

        private static PelvazoWebResource ResourceFromUrl(System.Text.RegularExpressions.Regex regex, string url)
        {
            var match = regex.Match(url);
            if (match.Success)
            {
                var fileName = GetFileName(match);
                var parameters = GetParameters(match);

                var blob = GenerateRenderableBlob(fileName, parameters);
                // A blob without binary data counts as no match, which lets the caller try the
                // second URL form.
                if (blob?.BinaryData != null)
                    return new PelvazoWebResource(blob.MimeType, blob.TransformToArray());
            }

            return null;
        }

        private static string GetFileName(System.Text.RegularExpressions.Match match)
        {
            return match.Groups["FileName"].Value;
        }

        private static IEnumerable<UrlParameter> GetParameters(System.Text.RegularExpressions.Match match)
        {
            var groups = match.Groups["Params"];
            if (groups == null) return new UrlParameter[0];

            // The Params text, such as "&w=10&h=5", is split on "&" and "=", and each value is
            // URL-decoded before it becomes a UrlParameter.
            return groups.Value.ToDictionary("&", "=", HttpUtility.UrlDecode).Select(kv => new UrlParameter(kv.Key, kv.Value));
        }

        public static ImageBlob GenerateRenderableBlob(string resourceName, IEnumerable<UrlParameter> args)
        {
            return CreateImageRenderer(resourceName, args);
        }

        private static ImageBlob CreateImageRenderer(string resourceName, IEnumerable<UrlParameter> args)
        {
            ImageBlob blob;
            // A file name that parses as a Guid is taken as the id of a stored image. Any other
            // text is looked up as an embedded resource name.
            if (Guid.TryParse(resourceName, out Guid imageId))
            {
                var renderer = new PersistedBlobRenderer(imageId, args);
                blob = renderer.CreateImageBlob();
            }
            else
            {
                blob = RenderEmbeddedImage(resourceName, args);
            }

            // Because of this throw, neither caller ever receives null for a bad name.
            // ResourceFromUrl does not catch it, so a URL that matches but cannot be rendered
            // raises an exception.
            if (blob == null)
                throw new FormatException("Path to image generator was invalid");

            return blob;
        }

        private static ImageBlob RenderEmbeddedImage(string resourceName, IEnumerable<UrlParameter> args)
        {
            var assembly = resourceName.GetAssemblyForResource();
            // A name that maps to no assembly returns null here, which becomes the FormatException
            // in CreateImageRenderer.
            if (assembly == null) return null;

            return EmbeddedImageRenderer.Current.Render(new Pelvazo.Web.Core.StyleSheets.EmbeddedImage(assembly, resourceName), args);
        }
    }
}
