/*
 * Turns HTML content into a PDF in three steps. The HTML printer renders for the printable area,
 * the page factory wraps the result into a page at the area's width, and the converter produces
 * the PDF using the full page info.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Printers
{
    public class PrintableHtmlPrinter : IPrinter
    {
        private IHtmlToPdfConverter m_Converter;
        private IPrintPageFactory m_PrintPageFactory;
        private IHtmlPrinter m_HtmlPrinter;

        public PrintableHtmlPrinter(
            IHtmlToPdfConverter converter,
            IPrintPageFactory printPageFactory, 
            IHtmlPrinter htmlPrinter)
        {
            m_PrintPageFactory = printPageFactory;
            m_HtmlPrinter = htmlPrinter;
            m_Converter = converter;
        }

        #region Implementation of IPrinter

        public IPdfDocument Print(IPrintPageInfo info)
        {
            // The same printable-area size drives both the rendering and the page width, keeping
            // content and page in step.
            var size = info.GetPrintableAreaSize();
            var htmlDocument = m_HtmlPrinter.Print(size);

            var html = m_PrintPageFactory.Create(htmlDocument, size.Width);

            return m_Converter.Print(html, info);
        }

        #endregion
    }
}
