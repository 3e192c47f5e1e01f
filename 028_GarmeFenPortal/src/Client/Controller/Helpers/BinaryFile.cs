using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Client.Controller.Helpers
{
    /// <summary>
    /// An uploaded file as read from the request (RequestHelper.ReadUploadedFile): its name and bytes.
    /// </summary>
    public class BinaryFile : IFile
    {
        public BinaryFile(string fileName, byte[] data)
        {
            FileName = fileName;
            Data = data;
        }

        public string FileName { get; }

        public byte[] Data { get; }

        public string MimeType => "application/octet-stream";
    }
}
