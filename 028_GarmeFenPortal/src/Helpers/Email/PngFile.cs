/*
 * Wraps PNG bytes as an attachment; the file name is the referenced resource's name, escaped for
 * Windows file names, plus ".png", and the byte array is returned exactly as passed in.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers.Email
{
    public class PngFile: IFile
    {
        private readonly IResourceReference _resourceReference;
        private readonly byte[] _binaryData;

        public PngFile(IResourceReference resourceReference, byte[] binaryData)
        {
            _resourceReference = resourceReference;
            _binaryData = binaryData;
        }

        public string FileName => _resourceReference.ResourceForWrite.Name.Value.EscapeForWindowsFileName() + ".png";
        public string MimeType => "image/png";
        public byte[] Data => _binaryData;
    }
}
