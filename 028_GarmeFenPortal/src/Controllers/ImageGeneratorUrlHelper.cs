/*
 * Builds content and image blob URLs by handing each call to a new PortalImagePathProvider for the
 * current product information. The overloads all lead into the three-argument GetContentUrl: no
 * parameters become an empty array, and encoding defaults to true.
 */
using System;
using GarmeFen.Core;
using GarmeFen.Portal.Helpers;
using Pelvazo.Web.Core;
using UrlParameter = Pelvazo.Web.Core.UrlParameter;

namespace GarmeFen.Portal.Controllers
{
    public static class ImageGeneratorUrlHelper
    {
        internal const string SizeParam = "Size";
        internal const string ColorParam = "Color";
        internal const string BackColorParam = "BackColor";

        public static string GetContentUrl(string resourceName)
        {
            return GetContentUrl(resourceName, new UrlParameter[]{});
        }

        public static string GetContentUrl(string resourceName, params UrlParameter[] args)
        {
            return GetContentUrl(resourceName, true, args);
        }

        public static string GetContentUrl(string resourceName, bool encode, params UrlParameter[] args)
        {
            // ProductInformation.Current is read on every call, so a change to it affects the next
            // URL built.
            return new PortalImagePathProvider(ProductInformation.Current).GetContentUrl(resourceName, encode, args);
        }

        public static string GetImageBlobUrl(Guid resourceId)
        {
            return new PortalImagePathProvider(ProductInformation.Current).GetImageBlobUrl(resourceId);
        }
    }
}
