/*
 * Builds embedded-image URLs. It asks the resolver once for the URL of a fixed marker name, then
 * swaps that marker for each image's resource name.
 */
using System;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.StyleSheets;
using GarmeFen.Portal.Helpers;

namespace GarmeFen.Portal
{
    public class UriImageUrlBuilder : IImageUrlBuilder
    {
        private const string FakeImageResourceName = "B87A050-B79B-4445-BD80-163C12B50EF6";

        private readonly Lazy<string> _baseUrl;

        public UriImageUrlBuilder(IImageUrlResolver urlResolver)
        {
            // Lazy delays the resolver call until the first BuildUrl and runs it only once. Its
            // initialization is thread-safe by default.
            _baseUrl = new Lazy<string>(() => BuildBaseUrl(urlResolver));
        }

        public string BuildUrl(EmbeddedImage embeddedImage)
        {
            return _baseUrl.Value
                .Replace(FakeImageResourceName, embeddedImage.ResourceName);
        }

        private static string BuildBaseUrl(IImageUrlResolver urlResolver)
        {
            return urlResolver.GetImageUrl(FakeImageResourceName);
        }
    }
}
