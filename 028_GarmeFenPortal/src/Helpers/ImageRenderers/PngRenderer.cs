/*
 * Wraps raw bytes in an image blob labeled PNG, without inspecting or converting them.
 */
using GarmeFen.Resources.Blobs;

namespace GarmeFen.Portal.Helpers.ImageRenderers
{
    public class PngRenderer
    {
        private byte[] _rawData;

        public PngRenderer(byte[] rawData)
        {
            _rawData = rawData;
        }

        public ImageBlob CreateImageBlob()
        {
            return new ImageBlob
            {
                BinaryData = _rawData,
                MimeType = "image/png"
            };
        }
    }
}
