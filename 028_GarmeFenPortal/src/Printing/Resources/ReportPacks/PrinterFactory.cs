/*
 * Produces printers bound to the value they print: a resource, a table-of-contents description, a
 * blank page, or an error message. BindPrinter pairs a value with its typed printer, so callers
 * only need to call Print with page settings. Every printer except the error one is then wrapped
 * when a filtered section is given. The wrapping puts the content printer and the section together
 * in a PrintableSection and binds that to the section printer, so section output goes through one
 * printer.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Printing.Printers;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class PrinterFactory : IPrinterFactory
    {
        IPrinter<IPrintableSection> _sectionPrinter;
        IPrinter<Core.Resources.Resource> _resourcePrinter;
        IPrinter<TableOfContentsInfo> _tocPrinter;
        IPrinter<PrintErrorModel> _errorPrinter;

        public PrinterFactory(
            IPrinter<IPrintableSection> sectionPrinter,
            IPrinter<Core.Resources.Resource> resourcePrinter,
            IPrinter<TableOfContentsInfo> tocPrinter,
            IPrinter<PrintErrorModel> errorPrinter)
        {
            _sectionPrinter = sectionPrinter;
            _resourcePrinter = resourcePrinter;
            _tocPrinter = tocPrinter;
            _errorPrinter = errorPrinter;
        }

        public IPrinter Create(Core.Resources.Resource resource, IFilteredSection section)
        {
            var resourcePrinter = BindPrinter(resource, _resourcePrinter);
            return WrapIntoSectionPrinter(resourcePrinter, section);
        }

        public IPrinter Create(TableOfContentsInfo tocInfo, IFilteredSection section)
        {
            var tocPrinter = BindPrinter(tocInfo, _tocPrinter);
            return WrapIntoSectionPrinter(tocPrinter, section);
        }

        public IPrinter Create(IFilteredSection section)
        {
            // Blank pages need no injected printer; a new BlankPagePrinter is made for each call.
            var blankPagePrinter = new BlankPagePrinter();
            return WrapIntoSectionPrinter(blankPagePrinter, section);
        }

        public IPrinter Create(PrintErrorModel error)
        {
            // Error output is bound directly and is never wrapped in a section.
            return BindPrinter(error, _errorPrinter);
        }

        IPrinter WrapIntoSectionPrinter(IPrinter printer, IFilteredSection section)
        {
            // A null section skips the wrapping and returns the content printer unchanged.
            if (section == null) return printer;

            return BindPrinter(new PrintableSection(section, printer), _sectionPrinter);
        }

        static BoundPrinter<T> BindPrinter<T>(T value, IPrinter<T> printer)
        {
            return new BoundPrinter<T>(value, printer);
        }
    }
}
