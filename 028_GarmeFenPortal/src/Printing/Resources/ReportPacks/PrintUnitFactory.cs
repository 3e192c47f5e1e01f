/*
 * Builds the three kinds of print units, for resources, tables of contents and blank pages,
 * handing each the printer factory and section filterer given at construction. Resource units also
 * get the filter provider and a UnitPrinter wrapping the printer factory. The other two units
 * receive the printer factory directly.
 */
using System.Collections.Generic;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.ReportPacks;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class PrintUnitFactory : IPrintUnitFactory
    {
        IPrinterFactory _printerFactory;
        ISectionFilterer _sectionFilterer;
        IReportPackFilterProvider _filterProvider;

        public PrintUnitFactory(IPrinterFactory printerFactory, ISectionFilterer sectionFilterer, IReportPackFilterProvider filterProvider)
        {
            _printerFactory = printerFactory;
            _sectionFilterer = sectionFilterer;
            _filterProvider = filterProvider;
        }

        public IReportPackPrintUnit CreateResourcePrintUnit(
            ResourceReportPackItem item,
            IPrintPageInfo pageInfo,
            ISection section,
            IEnumerable<IRepeatByContext> contexts)
        {
            // Each call makes a new UnitPrinter, so no two resource units share a printer
            // instance.
            return new ResourcePrintUnit(
                pageInfo,
                section,
                item,
                contexts,
                printer: new UnitPrinter(_printerFactory),
                _sectionFilterer,
                _filterProvider);
        }

        public IReportPackPrintUnit CreateTableOfContentsPrintUnit(IPrintPageInfo pageInfo, ISection section)
        {
            // The table-of-contents unit is given no repeat contexts, unlike the resource and
            // blank-page units.
            return new TableOfContentsPrintUnit(pageInfo, section, _printerFactory, _sectionFilterer);
        }

        public IReportPackPrintUnit CreateBlankPagePrintUnit(
            IPrintPageInfo pageInfo,
            ISection section,
            IEnumerable<IRepeatByContext> contexts)
        {
            return new BlankPagePrintUnit(pageInfo, section, _printerFactory, _sectionFilterer, contexts);
        }
    }
}
