using System.IO;
using System.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.Blobs
{
    /// <summary>
    /// A blob may be downloaded when its kind takes its file's extension and its content doesn't say it is another
    /// type (the rule the image view applies to an upload: the extension list and the content check both pass).
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDownloadableBlobTypeValidator) })]
    public class DownloadableBlobTypeValidator : IDownloadableBlobTypeValidator
    {
        private readonly IMimeTypeDetector _mimeTypeDetector;

        public DownloadableBlobTypeValidator(IMimeTypeDetector mimeTypeDetector)
        {
            _mimeTypeDetector = mimeTypeDetector;
        }

        public void EnsureBlobSafeForDownload(Blob blob)
        {
            var extension = new FileExtension(Path.GetExtension(blob.FileName) ?? string.Empty);
            if (!blob.SupportedTypeMappings.Any(mapping => mapping.Extension == extension) ||
                !_mimeTypeDetector.IsExtensionValidForMimeType(blob.FileName, blob.BinaryData))
            {
                throw InvalidFileException.UnsafeBlob();
            }
        }
    }
}
