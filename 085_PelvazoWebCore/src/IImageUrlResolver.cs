/*
 * Maps an image resource name to a URL string.
 */
namespace Pelvazo.Web.Core
{
    public interface IImageUrlResolver
    {
        string GetImageUrl(string imageResourceName);
    }
}
