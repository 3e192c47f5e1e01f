/*
 * Declares reading the raw bytes of an embedded image.
 */
namespace Pelvazo.Web.Core.StyleSheets
{
    public interface IEmbeddedImageDataLoader
    {
        byte[] GetRawData(EmbeddedImage embeddedImage);
    }
}
