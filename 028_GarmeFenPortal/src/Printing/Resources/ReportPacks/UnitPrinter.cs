/*
 * Prints a resource within a filtered section by asking the printer factory for a section-wrapped
 * resource printer and printing it with the given page settings.
 */
using System;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class UnitPrinter : IUnitPrinter
    {
        readonly IPrinterFactory _printerFactory;

        public UnitPrinter(IPrinterFactory printerFactory)
        {
            _printerFactory = printerFactory ?? throw new ArgumentNullException(nameof(printerFactory));
        }

        public IPdfDocument Print(Core.Resources.Resource resource, IFilteredSection section, IPrintPageInfo pageInfo)
        {
            return _printerFactory.Create(resource, section).Print(pageInfo);
        }
    }
}
