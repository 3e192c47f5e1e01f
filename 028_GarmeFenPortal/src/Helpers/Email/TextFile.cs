/*
 * Builds plain-text attachments from strings: content is UTF-8 encoded without a byte-order mark
 * and the name is escaped for Windows and given ".txt". The private constructor leaves the factory
 * method as the only way to create one.
 */
using System.Text;
using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers.Email
{
    public class TextFile : IFile
    {
        public byte[] Data { get; }

        public string FileName { get; }

        private TextFile(byte[] data, string fileName)
        {
            Data = data;
            FileName = fileName;
        }

        public string MimeType => "text/plain";

        internal static TextFile TextAttachmentFromString(string content, string name)
        {
            var data = Encoding.UTF8.GetBytes(content);
            var fileName = name.EscapeForWindowsFileName() + ".txt";
            return new TextFile(data, fileName);
        }
    }
}
