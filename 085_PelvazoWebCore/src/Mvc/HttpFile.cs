using System.IO;
using System.Web;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Mvc
{
    /// <summary>
    /// A file posted to a controller action, as an <see cref="IFile"/>: its name, content type and bytes.
    /// </summary>
    public class HttpFile : IFile
    {
        public HttpFile(HttpPostedFileBase file)
        {
            FileName = file.FileName;
            MimeType = file.ContentType;
            using (var memory = new MemoryStream())
            {
                file.InputStream.CopyTo(memory);
                Data = memory.ToArray();
            }
        }

        public string FileName { get; }
        public byte[] Data { get; }
        public string MimeType { get; }
    }
}
