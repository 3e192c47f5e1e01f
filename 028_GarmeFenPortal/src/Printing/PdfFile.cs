/*
 * Wraps a PDF byte array and a base file name as an IFile whose MIME type is always
 * application/pdf.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing
{
    public class PdfFile : IFile
    {
        public static readonly string PdfMimeType = "application/pdf";

        private readonly string _fileName;
        private readonly byte[] _pdfData;
        public PdfFile(string fileName, byte[] pdfBinaryData)
        {
            _fileName = fileName;
            _pdfData = pdfBinaryData;
        }

        #region Implementation of IFile

        /// <summary>
        /// The extension is appended only when the stored name is non-empty and not whitespace. For
        /// example, "report" becomes "report.pdf", while " " yields null.
        /// </summary>
        public string FileName { get { return _fileName.IsNotEmptyOrWhiteSpace() ? _fileName + ".pdf" : null; } }
        public string MimeType { get { return PdfMimeType; } }
        public byte[] Data { get { return _pdfData; } }

        #endregion
    }
}
