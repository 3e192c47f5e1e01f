/*
 * Stamps page numbers onto an already rendered PDF. The document's page infos are paired in order
 * with its PDF pages, and pages before the first one marked for numbering are skipped. Counting
 * starts at 1 from that page. Each page whose info has an alignment gets its number drawn by the
 * graphics writer, in the area and format PdfPageNumbering computes. The modified PDF is saved to
 * a new stream and returned with the original page infos.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac.AttributeExtensions;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using GarmeFen.Resources.Printing;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing.Printers.PdfSharp
{
    /// <summary>
    /// Class to combine page number data from IPrintPageInfo with IPdfDocument data
    /// </summary>
    [SingleInstance(As = new[]{typeof(IPdfPageNumberCombiner)})]
    public class PdfPageNumberCombiner : IPdfPageNumberCombiner
    {
        // Pairs a PdfSharp page with the print info it was rendered with.
        private class PdfPage
        {
            public PdfPage(global::PdfSharp.Pdf.PdfPage page, IPrintPageInfo printInfo)
            {
                Page = page;
                PrintInfo = printInfo;
            }

            public global::PdfSharp.Pdf.PdfPage Page { get; private set; }
            public IPrintPageInfo PrintInfo { get; private set; }
        }
        
        private IPdfGraphicsWriter m_GraphicsWriter;
        
        public PdfPageNumberCombiner(IPdfGraphicsWriter graphicsWriter)
        {
            m_GraphicsWriter = graphicsWriter;
        }
        
        #region Implementation of IPdfPageNumberCombiner

        /// <summary>
        /// Add page number text to a pdf document.
        /// </summary>
        /// <param name="pdfDocument">PDF document</param>
        /// <returns>Updated PDF document with page numbers</returns>
        public IPdfDocument AddPageNumbers(IPdfDocument pdfDocument)
        {
            // The input is returned untouched when no page asks for an aligned number, so the PDF
            // is not reopened.
            if(pdfDocument.Pages.None(p => p.PageNumberInfo.HasAlignment))
                return pdfDocument;
            
            // The file is opened in Modify mode so drawing changes the pages. It is saved to a new
            // stream before the using block disposes it.
            using (var document = PdfReader.Open(pdfDocument.Document, PdfDocumentOpenMode.Modify))
            {
                AddPageNumbers(document.Pages, pdfDocument.Pages);
                return CreatePdfDocument(pdfDocument, document);
            }
        }

        #endregion

        private void AddPageNumbers(PdfPages pages, IEnumerable<IPrintPageInfo> printInfo)
        {
            // Numbering starts at the first page included in numbering. For example, with an
            // excluded cover, the second PDF page gets number 1. Later pages are counted even if
            // their own IncludeInPageNumbering is false.
            var pageSelection = Combine(pages, printInfo)
                                   .SkipWhile(x => !x.PrintInfo.PageNumberInfo.IncludeInPageNumbering);

            // The index is zero-based over the selection, hence the +1.
            pageSelection.ForEach((page, index) => AddPageNumber(page, index + 1));
        }
        
        private void AddPageNumber(PdfPage page, int pageNumber)
        {
            // Pages without an alignment still use up a number in the count but get no text drawn.
            if (page.PrintInfo.PageNumberInfo.HasAlignment)
            {
                var pdfPageNumbering = new PdfPageNumbering(page.PrintInfo);

                m_GraphicsWriter.Draw(
                    page.Page,
                    pageNumber.ToPlainString(),
                    PdfPageNumbering.PdfFont,
                    pdfPageNumbering.Area,
                    pdfPageNumbering.PdfFormat);
            }
        }

        // Pages and infos are paired in lockstep, stopping at the shorter sequence, so any surplus
        // pages or infos get no numbers.
        private static IEnumerable<PdfPage> Combine(global::PdfSharp.Pdf.PdfPages pages, IEnumerable<IPrintPageInfo> printInfo)
        {
            using (var pageEnumerator = pages.Cast<global::PdfSharp.Pdf.PdfPage>().GetEnumerator())
            using (var infoEnumerator = printInfo.GetEnumerator())
            {
                while (pageEnumerator.MoveNext() && infoEnumerator.MoveNext())
                    yield return new PdfPage(pageEnumerator.Current, infoEnumerator.Current);
            }
        }

        private static IPdfDocument CreatePdfDocument(IPdfDocument pdfDocument, global::PdfSharp.Pdf.PdfDocument document)
        {
            var stream = new MemoryStream();
            document.Save(stream, false);

            // The original page infos are carried over unchanged to the new document.
            return new PdfDocument(stream, pdfDocument.Pages);
        }
    }
}
