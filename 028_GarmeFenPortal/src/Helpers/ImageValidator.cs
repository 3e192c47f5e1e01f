/*
 * Checks whether a byte array decodes as an image through System.Drawing, optionally also
 * requiring a given stored format. Both public methods funnel into one private check.
 */
using System;
using System.Drawing.Imaging;
using Autofac.AttributeExtensions;
using IOPath = System.IO.Path;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IImageValidator) })]
    public class ImageValidator : IImageValidator
    {
        public bool IsValidImage(byte[] imageData)
        {
            return IsValidImage(imageData, null);
        }

        public bool IsValidImageWithFormat(byte[] imageData, ImageFormat format)
        {
            return IsValidImage(imageData, format);
        }

        // A null expectedFormat accepts any decodable image; otherwise RawFormat must equal it, so
        // PNG data checked against Jpeg returns false.
        private static bool IsValidImage(byte[] imageData, ImageFormat expectedFormat)
        {
            try
            {
                using (var imageMemoryStream = new System.IO.MemoryStream(imageData))
                using (var image = System.Drawing.Image.FromStream(imageMemoryStream))
                {
                    return expectedFormat == null || image.RawFormat.Equals(expectedFormat);
                }
            }
            catch (ArgumentException)
            {
                // Image.FromStream throws ArgumentException for data it cannot decode, and a null
                // array throws ArgumentNullException, which derives from it, so both give false.
                return false;
            }
        }
    }
}
