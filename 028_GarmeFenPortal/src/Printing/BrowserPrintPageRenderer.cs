/*
 * Turns an HTML printer's output into a finished print page. The page info's printable area size
 * drives the printer. The page's margins are added as a global @page style sheet around the
 * printed document. The page factory then builds the final string from that document and the
 * printable area's width.
 */
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Resources.Printing;
using Pelvazo.Text;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing
{
    public class BrowserPrintPageRenderer
    {
        private readonly IHtmlPrinter htmlPrinter;
        private readonly IPrintPageFactory printPageFactory;

        public BrowserPrintPageRenderer(IHtmlPrinter printer, IPrintPageFactory printPageFactory)
        {
            this.htmlPrinter = printer;
            this.printPageFactory = printPageFactory;
        }

        public string PrintForPage(IPrintPageInfo pageInfo)
        {
            var printableArea = pageInfo.GetPrintableAreaSize();
            var document = AddPageMargins(htmlPrinter.Print(printableArea), pageInfo);
            
            return printPageFactory.Create(document, printableArea.Width);
        }

        private static IPrintableHtmlDocument AddPageMargins(IPrintableHtmlDocument document, IPrintPageInfo pageInfo)
        {
            var margins = BuildMarginFragment(pageInfo);

            return new GloballyStyledDocument(document, margins);
        }

        private static CustomStyleSheet BuildMarginFragment(IPrintPageInfo resourcePageInfo)
        {
            var margins = resourcePageInfo.GetFullMargins();
            // Margins go in CSS shorthand order (top, right, bottom, left) and in points. For
            // example, margins of 36, 18, 36, 18 give "margin: 36pt 18pt 36pt 18pt".
            var marginStylesheet = "@page {{ margin: {0}pt {1}pt {2}pt {3}pt; }}".FormatWith(margins.Top,
                margins.Right, margins.Bottom, margins.Left);
            return new CustomStyleSheet("Margins", new Less(marginStylesheet));
        }
    }
}
