/*
 * Checks whether image bytes form a valid image, optionally of a specific ImageFormat.
 */
using System.Drawing.Imaging;

namespace GarmeFen.Portal.Helpers
{
    public interface IImageValidator
    {
        bool IsValidImage(byte[] imageData);

        bool IsValidImageWithFormat(byte[] imageData, ImageFormat format);
    }
}
