/*
 * Wraps HTML bytes as a downloadable file with the text/html MIME type.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing
{
    public class HtmlFile : IFile
    {
        public static readonly string HtmlMimeType = "text/html";

        private string fileName;
        private byte[] binaryData;

        public HtmlFile(string fileName, byte[] binaryData)
        {
            this.fileName = fileName;
            this.binaryData = binaryData;
        }
        /// <summary>
        /// A blank or whitespace name gives a null FileName rather than ".html", while "report"
        /// becomes "report.html".
        /// </summary>
        public string FileName => fileName.IsNotEmptyOrWhiteSpace() ? fileName + ".html" : null;

        public string MimeType => HtmlMimeType;

        public byte[] Data => binaryData;
    }
}
