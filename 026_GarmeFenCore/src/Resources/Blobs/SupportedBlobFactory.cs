using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;

namespace GarmeFen.Core.Resources.Blobs
{
    /// <summary>
    /// Makes the blob kind that takes the file's extension (ISupportedBlobs): the kind mapping the extension with the
    /// file's own content type, else the first kind mapping the extension. The blob is named after the file and
    /// carries the content type of its kind; an extension no kind takes is refused.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IBlobFactory), typeof(IInsecureBlobFactory) })]
    public class SupportedBlobFactory : IBlobFactory, IInsecureBlobFactory
    {
        private readonly ISupportedBlobs _supportedBlobs;
        private readonly IEnumerable<IHasMimeTypeMappings> _mappings;

        public SupportedBlobFactory(ISupportedBlobs supportedBlobs, IEnumerable<IHasMimeTypeMappings> mappings)
        {
            _supportedBlobs = supportedBlobs;
            _mappings = mappings;
        }

        public Blob CreateBlob(HttpPostedFileBase file)
        {
            using var data = new MemoryStream();
            file.InputStream.CopyTo(data);
            return CreateBlob(file.FileName, data.ToArray(), file.ContentType);
        }

        public Blob CreateBlob(IFile file) => CreateBlob(file.FileName, file.Data, file.MimeType);

        /// <summary>The file's raw bytes with no content type: the first kind mapping its extension.</summary>
        public Blob CreateBlob(string fileName, byte[] fileBytes) => CreateBlob(fileName, fileBytes, null);

        private Blob CreateBlob(string filePath, byte[] data, string mimeType)
        {
            var fileName = Path.GetFileName(filePath);
            var extension = Path.GetExtension(fileName);
            var candidates = _mappings.SelectMany(m => m.GetMappings()).Where(m => m.Extension == new FileExtension(extension))
                .Select(m => new { m.MimeType, Type = _supportedBlobs.MatchingBlobType(m.Extension, m.MimeType) })
                .Where(c => c.Type != null).ToList();
            var match = candidates.FirstOrDefault(c => c.MimeType == mimeType) ?? candidates.FirstOrDefault()
                        ?? throw InvalidFileException.UnsupportedFileExtension(extension);

            var blob = (Blob)System.Activator.CreateInstance(match.Type);
            blob.Name = new LocalizableString(fileName);
            blob.OriginalFileName = fileName;
            blob.MimeType = match.MimeType;
            blob.BinaryData = data;
            return blob;
        }
    }
}
