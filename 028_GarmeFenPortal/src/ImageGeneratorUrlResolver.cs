using Autofac.AttributeExtensions;
using GarmeFen.Portal.Controllers;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal
{
    /// <summary>
    /// An embedded image's URL on the portal's image generator, which finds the image by its resource name
    /// (ImageGenerator/Generate?ResourceFileName=name). The name is kept as given, as UriImageUrlBuilder needs.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IImageUrlResolver) })]
    public class ImageGeneratorUrlResolver : IImageUrlResolver
    {
        public string GetImageUrl(string imageResourceName)
            => ImageGeneratorController.ImageGeneratorHandlerPath + "?" + ImageGeneratorController.ResourceNameKey + "=" + imageResourceName;
    }
}
