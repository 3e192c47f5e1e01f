/*
 * Prints a table of contents to PDF. The HTML document for the info is laid out as a print page at
 * the width of the printable area, then converted to PDF with the same page info.
 */
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class TableOfContentsPrinter : IPrinter<TableOfContentsInfo>
    {
        private readonly ITableOfContentsHtmlPrinter _htmlPrinter;
        private readonly IPrintPageFactory _printPageFactory;
        private readonly IHtmlToPdfConverter _converter;

        public TableOfContentsPrinter(ITableOfContentsHtmlPrinter htmlPrinter, IPrintPageFactory printPageFactory, IHtmlToPdfConverter converter)
        {
            _htmlPrinter = htmlPrinter;
            _printPageFactory = printPageFactory;
            _converter = converter;
        }

        public IPdfDocument Print(TableOfContentsInfo value, IPrintPageInfo info)
        {
            // Only the width of the printable area is used here; its height is not passed on.
            var pageSize = info.GetPrintableAreaSize();
            var printableHtmlDocument = _htmlPrinter.Print(value);
            var printPage = _printPageFactory.Create(printableHtmlDocument, pageSize.Width);
            return _converter.Print(printPage, info);
        }
    }
}
