/*
 * Stamps one PDF onto every page of another. Both streams are first checked to be PDFs. Each page
 * of the input is then imported into a new document, and the first page of the header-and-footer
 * PDF is drawn over it at the origin. The result is saved to a new memory stream. A single shared
 * instance is registered, and it keeps no state between calls.
 */
using System;
using System.IO;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Printing.Printers.PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    using PdfDocument = global::PdfSharp.Pdf.PdfDocument;

    [SingleInstance(As = new[] { typeof(IPdfHeaderFooterAdder) })]
    public class PdfHeaderFooterAdder : IPdfHeaderFooterAdder
    {
        public Stream ApplyHeaderFooter(Stream document, Stream headerFooterStream)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            if (headerFooterStream == null)
                throw new ArgumentNullException("headerFooterStream");

            // TestPdfFile returns 0 for a stream that is not a PDF, and that case is reported as
            // an InvalidPdfDocumentException.
            if (StreamIsValidPdf(document) == false)
                throw new InvalidPdfDocumentException("Invalid pdf document");

            if (StreamIsValidPdf(headerFooterStream) == false)
                throw new InvalidPdfDocumentException("Invalid pdf header & footer document");

            using (var outputDocument = new PdfDocument())
            {
                using (var inputDocument = PdfReader.Open(document, PdfDocumentOpenMode.Import))
                {
                    AddPagesWithHeaderFooter(outputDocument, inputDocument, headerFooterStream);
                }

                // The memory stream is not disposed here, so ownership passes to the caller.
                // Passing false to Save leaves the stream open so the caller can still read it.
                var outputStream = new MemoryStream();
                outputDocument.Save(outputStream, false);
                return outputStream;
            }
        }

        private static void AddPagesWithHeaderFooter(PdfDocument outputDocument, PdfDocument inputDocument, Stream headerFooterStream)
        {
            using (var headerFooter = XPdfForm.FromStream(headerFooterStream))
            {
                foreach (var inputPage in inputDocument.Pages)
                {
                    // AddPage(inputPage) imports the page into the output document, and the
                    // graphics then draw on that imported page rather than on the input.
                    using (var graphics = XGraphics.FromPdfPage(outputDocument.AddPage(inputPage)))
                    {
                        graphics.DrawImage(headerFooter, new XPoint());
                    }
                }
            }
        }

        private static bool StreamIsValidPdf(Stream s)
        {
            return PdfReader.TestPdfFile(s) != 0;
        }
    }
}
