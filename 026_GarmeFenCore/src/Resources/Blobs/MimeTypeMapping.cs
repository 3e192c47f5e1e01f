/*
 * Immutable pair of a file extension and the MIME type accepted for it.
 */
using Pelvazo.Primitives;

namespace GarmeFen.Core.Resources.Blobs
{
    public class MimeTypeMapping
    {
        public MimeTypeMapping(string extension, string mimeType)
        {
            // The raw string is wrapped in FileExtension, so extension comparisons use that type's
            // equality.
            Extension = new FileExtension(extension);
            MimeType = mimeType;
        }

        public FileExtension Extension { get; }
        
        public string MimeType { get; }
    }
}
