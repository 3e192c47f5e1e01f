/*
 * Prints one report-pack section with its header and footer. Page numbering is first replaced with
 * the section's own settings when the page takes part in numbering. The header and footer are then
 * printed and measured, and the main content is printed with margins widened by those heights.
 * Finally the header-and-footer PDF is stamped onto every content page. The order matters because
 * the content margins depend on the measured heights.
 */
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Portal.Printing.Resources.RichTexts;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.ReportPacks;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class ReportPackItemWithHeaderFooterPrinter : IPrinter<IPrintableSection>
    {
        private HeaderFooterPrinter _headerFooterPrinter;
        private IPdfHeaderFooterAdder _pdfHeaderFooterAdder;
        private ReportPack _reportPack;

        public ReportPackItemWithHeaderFooterPrinter(HeaderFooterPrinter headerFooterPrinter, IPdfHeaderFooterAdder pdfHeaderFooterAdder, ReportPack reportPack)
        {
            _headerFooterPrinter = headerFooterPrinter;
            _pdfHeaderFooterAdder = pdfHeaderFooterAdder;
            _reportPack = reportPack;
        }
        public IPdfDocument Print(IPrintableSection value, IPrintPageInfo info)
        {
            var pageInfo = OverridePageInfoForSection(info, value.Section.PageNumbering);
            var printedSection = _headerFooterPrinter.Print(value.Section, _reportPack, pageInfo);
            var headerFooterPageInfo = new HeaderFooterPageInfo(pageInfo, printedSection);
                
            var mainContentDocument = value.ContentPrinter.Print(headerFooterPageInfo);
            // The returned pages report the margins of pageInfo, which has no header or footer
            // space. Their other values come from the content pages printed with the widened
            // margins.
            return new HeaderFooterPdfDocument(_pdfHeaderFooterAdder.ApplyHeaderFooter(mainContentDocument.Document, printedSection.Document.Document), mainContentDocument.Pages, pageInfo);
        }

        private static IPrintPageInfo OverridePageInfoForSection(IPrintPageInfo pageInfo, PageNumbering sectionPageNumbering)
        {
            // Pages excluded from page numbering keep their page info unchanged; only included
            // pages get the section's own numbering.
            if (!pageInfo.PageNumberInfo.IncludeInPageNumbering)
               return pageInfo;
            
            var overriddenPageInfo = new NumberingPageInfo(pageInfo, new PrintPageNumberInfo(sectionPageNumbering));
            return overriddenPageInfo;
        }
    }
}
