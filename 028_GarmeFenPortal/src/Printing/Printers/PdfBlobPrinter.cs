/*
 * Prints a stored PDF blob by copying its bytes into a memory stream and pairing every page of it
 * with the same page info.
 */
using System.IO;
using System.Linq;
using PdfSharp.Pdf.IO;
using GarmeFen.Resources.Blobs;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Printers
{
    public class PdfBlobPrinter : IPrinter
    {
		private readonly PdfBlob _pdfBlob;
		public PdfBlobPrinter(PdfBlob pdfBlob)
        {
	        _pdfBlob = pdfBlob;
        }

        #region Implementation of IPrinter

        public IPdfDocument Print(IPrintPageInfo info)
        {
	        var stream = new MemoryStream();
			
			var data = _pdfBlob.TransformToArray();
			stream.Write(data, 0, data.Length);

			// The page count is read before the PdfDocument is built, so the info list has one
			// entry per page. For example, a 3-page blob gets the info three times.
			return new PdfDocument(stream, Enumerable.Repeat(info, GetPageCount(stream)).ToList());
        }

        #endregion

		private static int GetPageCount(Stream stream)
		{
			using (var document = PdfReader.Open(stream, PdfDocumentOpenMode.ReadOnly))
			{
				var count = document.PageCount;
				// The stream is rewound after reading so the returned document can be read from
				// the start.
				stream.Position = 0;
				return count;
			}
		}
    }
}
