/*
 * An immutable pair of content type and raw bytes, set once through the constructor.
 */
namespace GarmeFen.Portal.Helpers
{
    public class PelvazoWebResource
    {
        public PelvazoWebResource(string contentType, byte[] binaryData)
        {
            ContentType = contentType;
            BinaryData = binaryData;
        }

        public string ContentType { get; private set; }
        public byte[] BinaryData { get; private set; }
    }
}
