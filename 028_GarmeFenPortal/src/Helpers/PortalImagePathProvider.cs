using System;
using System.Linq;
using System.Web;
using GarmeFen.Core;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// URLs of the portal's generated images: an embedded image rendered with its parameters
    /// ("ImageGenerator/Generate?ResourceFileName=name&amp;key=value...", the form ImageHandler and
    /// ImageGeneratorController read) and a stored image blob ("Image/View/id").
    /// </summary>
    public class PortalImagePathProvider
    {
        private const string ImageGeneratorHandler = "ImageGenerator/Generate";
        private const string ResourceNameKey = "ResourceFileName";
        private const string ImageBlobPath = "Image/View/";

        /// <summary>
        /// The URLs don't depend on the product (the product is named for callers' sake).
        /// </summary>
        public PortalImagePathProvider(IProductInformation productInformation)
        {
        }

        /// <summary>
        /// With <paramref name="encode"/> false the name and values go in as they are, so theme
        /// component references in them ("[Branding.DarkBrandColor]") stay readable for the theme
        /// that holds the URL.
        /// </summary>
        public string GetContentUrl(string resourceName, bool encode, params UrlParameter[] args)
        {
            Func<string, string> escape = encode ? HttpUtility.UrlEncode : value => value;
            return AppPath + ImageGeneratorHandler + "?" + ResourceNameKey + "=" + escape(resourceName)
                   + string.Concat((args ?? new UrlParameter[0]).Select(arg => "&" + escape(arg.Key) + "=" + escape(arg.Value)));
        }

        public string GetImageBlobUrl(Guid resourceId)
        {
            return AppPath + ImageBlobPath + resourceId.ToString("D");
        }

        private static string AppPath => VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath);
    }
}
