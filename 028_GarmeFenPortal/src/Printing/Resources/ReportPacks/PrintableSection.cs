/*
 * Pairs a filtered section with the printer for its main content.
 * ReportPackItemWithHeaderFooterPrinter prints the section's header and footer itself and prints
 * the content through ContentPrinter.
 */
using GarmeFen.Portal.Printing.Printers;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class PrintableSection : IPrintableSection
    {
        private IFilteredSection _section;
        private IPrinter _contentPrinter;

        public PrintableSection(IFilteredSection section, IPrinter contentPrinter)
        {
            _section = section;
            _contentPrinter = contentPrinter;
        }

        public IFilteredSection Section
        {
            get { return _section; }
        }

        public IPrinter ContentPrinter
        {
            get { return _contentPrinter; }
        }
    }
}
