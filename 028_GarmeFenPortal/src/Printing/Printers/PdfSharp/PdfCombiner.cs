/*
 * Merges the PDF streams of several input documents into one PDF with PdfSharp and returns it with
 * the Pages of every input concatenated in order. Inputs whose stream fails PdfReader.TestPdfFile
 * are left out of the merged file. If no stream passes, the output gets one blank page, so the
 * saved PDF always has at least one page. It is registered as a single instance and keeps no state
 * between calls.
 */
namespace GarmeFen.Portal.Printing.Printers.PdfSharp
{
    using Autofac.AttributeExtensions;
    using global::PdfSharp.Pdf;
    using global::PdfSharp.Pdf.IO;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using SharpPdfDocument = global::PdfSharp.Pdf.PdfDocument;

    [SingleInstance(As = new[] { typeof(IPdfCombiner) })]
    public class PdfCombiner : IPdfCombiner
    {
        public IPdfDocument Combine(IReadOnlyList<IPdfDocument> inputResults)
        {
            using (SharpPdfDocument outputDocument = new SharpPdfDocument())
            {
                AddPagesToDocument(outputDocument, inputResults);
                MemoryStream stream = new MemoryStream();
                // closeStream false keeps the MemoryStream usable after the using block disposes
                // the output document, because the returned document wraps that stream.
                outputDocument.Save(stream, closeStream: false);
                var pages = inputResults.SelectMany(d => d.Pages).ToList();
                return new global::GarmeFen.Portal.Printing.PdfDocument(stream, pages);
            }
        }

        private static void AddPagesToDocument(SharpPdfDocument outputDocument, IReadOnlyList<IPdfDocument> inputResults)
        {
            // TestPdfFile returns 0 when a stream is not recognised as a PDF, so only streams with
            // a nonzero result are merged.
            IReadOnlyList<Stream> docs = inputResults.Select(x => x.Document).Where(StreamIsValidPdf).ToList();
            if (docs.Any())
            {
                AddDocuments(outputDocument, docs);
                return;
            }

            // Reached on an empty input list or when every stream failed the test.
            outputDocument.AddPage();
        }

        private static bool StreamIsValidPdf(Stream s)
        {
            return PdfReader.TestPdfFile(s) != 0;
        }

        private static void AddDocuments(SharpPdfDocument outputDocument, IReadOnlyList<Stream> inputStreams)
        {
            foreach (Stream inputStream in inputStreams)
            {
                AddPages(outputDocument, inputStream);
            }
        }

        private static void AddPages(SharpPdfDocument outputDocument, Stream inputStream)
        {
            // PdfSharp requires Import mode on a source document before its pages can be added to
            // another document.
            using (SharpPdfDocument inputDocument = PdfReader.Open(inputStream, PdfDocumentOpenMode.Import))
            {
                AddPages(outputDocument, inputDocument);
            }
        }

        private static void AddPages(SharpPdfDocument outputDocument, SharpPdfDocument inputDocument1)
        {
            foreach (PdfPage page in inputDocument1.Pages)
            {
                outputDocument.AddPage(page);
            }
        }
    }
}
