/*
 * A shared single instance that returns an embedded image's raw bytes by reading the named
 * resource from the image's own assembly.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Reflection;

namespace Pelvazo.Web.Core.StyleSheets
{
    [SingleInstance(As = new[] { typeof(IEmbeddedImageDataLoader) })]
    public class EmbeddedImageDataLoader : IEmbeddedImageDataLoader
    {
        public byte[] GetRawData(EmbeddedImage embeddedImage)
        {
            return embeddedImage.Assembly.GetEmbeddedResourceBytes(embeddedImage.ResourceName);
        }
    }
}
