using System;
using System.IO;
using System.Linq;
using System.Web;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.Blobs
{
    /// <summary>
    /// A file's mime type: from its content's leading bytes where they name a known format (images, PDF, zip
    /// packages), else from its extension (System.Web's MimeMapping, application/octet-stream when unknown).
    /// Written from its callers (the content loader, image upload checks, data-source icons).
    /// </summary>
    [SingleInstance(As = new[] { typeof(IMimeTypeDetector) })]
    public class MimeTypeDetector : IMimeTypeDetector
    {
        private static readonly (byte[] Signature, string MimeType)[] Signatures =
        {
            (new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, "image/png"),
            (new byte[] { 0xFF, 0xD8, 0xFF }, "image/jpeg"),
            (new byte[] { 0x47, 0x49, 0x46, 0x38 }, "image/gif"),
            (new byte[] { 0x42, 0x4D }, "image/bmp"),
            (new byte[] { 0x00, 0x00, 0x01, 0x00 }, "image/x-icon"),
            (new byte[] { 0x25, 0x50, 0x44, 0x46 }, "application/pdf"),
        };

        private const int HeaderLength = 8;

        public string GetMimeType(string fileName, byte[] fileBytes) =>
            FromContent(fileBytes) ?? FromExtension(fileName);

        public string GetMimeType(string fileName, Stream fileStream)
        {
            var header = new byte[HeaderLength];
            var position = fileStream.CanSeek ? fileStream.Position : 0;
            var read = fileStream.Read(header, 0, header.Length);
            if (fileStream.CanSeek)
                fileStream.Position = position;
            return GetMimeType(fileName, header.Take(read).ToArray());
        }

        // Content of no known format says nothing against the extension.
        public bool IsExtensionValidForMimeType(string fileName, byte[] fileBytes)
        {
            var fromContent = FromContent(fileBytes);
            return fromContent == null || string.Equals(fromContent, FromExtension(fileName), StringComparison.OrdinalIgnoreCase);
        }

        private static string FromContent(byte[] bytes) =>
            bytes == null ? null : Signatures.FirstOrDefault(s => bytes.Length >= s.Signature.Length && s.Signature.SequenceEqual(bytes.Take(s.Signature.Length))).MimeType;

        private static string FromExtension(string fileName) =>
            string.IsNullOrEmpty(fileName) ? "application/octet-stream" : MimeMapping.GetMimeMapping(fileName);
    }
}
