/*
 * Produces a one-page empty PDF whose size and orientation follow the requested page info, mapping
 * the application's page enums onto PdfSharp's.
 */
using System.IO;
using PdfSharp.Pdf;
using GarmeFen.Resources.Printing;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Printing.Printers
{
    public class BlankPagePrinter : IPrinter
    {
        #region Implementation of IPrinter

        public IPdfDocument Print(IPrintPageInfo info)
        {
            using (var document = new global::PdfSharp.Pdf.PdfDocument())
            {
                var pdfPage = document.AddPage();
                pdfPage.Size = GetPageSize(info.PageSize);
                pdfPage.Orientation = GetPageOrientation(info.Orientation);

                // This stream is not disposed here; it is handed to the returned PdfDocument. The
                // PdfSharp document itself is disposed after saving.
                var stream = new MemoryStream();
                document.Save(stream, false);

                // The page info list holds just this one info, matching the single page added.
                return new PdfDocument(stream, info.ToEnumerable());
            }
        }

        private global::PdfSharp.PageSize GetPageSize(PrintPageSize pageSize)
        {
            switch (pageSize)
            {
                case PrintPageSize.A3: return global::PdfSharp.PageSize.A3;
                case PrintPageSize.A4: return global::PdfSharp.PageSize.A4;
                case PrintPageSize.A5: return global::PdfSharp.PageSize.A5;
                case PrintPageSize.Legal: return global::PdfSharp.PageSize.Legal;
                case PrintPageSize.Letter: return global::PdfSharp.PageSize.Letter;
                // Any size other than the five mapped values falls back to A4.
                default: return global::PdfSharp.PageSize.A4;
            }
        }

        private global::PdfSharp.PageOrientation GetPageOrientation(PrintPageOrientation orientation)
        {
            switch (orientation)
            {
                case PrintPageOrientation.Portrait: return global::PdfSharp.PageOrientation.Portrait;
                case PrintPageOrientation.Landscape: return global::PdfSharp.PageOrientation.Landscape;
                // Any unmapped orientation falls back to portrait.
                default: return global::PdfSharp.PageOrientation.Portrait;
            }
        }

        #endregion
    }
}
