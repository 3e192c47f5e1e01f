/*
 * Prints a table of contents that covers other print units. Units are registered first. When
 * printing, their document-info entries are joined into one TableOfContentsInfo, which a printer
 * created for the filtered section prints with the shared page info. The unit reports no document
 * info of its own, so the contents never list the table itself.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class TableOfContentsPrintUnit : ITableOfContentsPrintUnit
    {
        private readonly IList<IReportPackPrintUnit> _printUnits;
        private IPrintPageInfo _pageInfo;
        private ISection _section;
        private IPrinterFactory _printerFactory;
        private ISectionFilterer _filterer;

        public TableOfContentsPrintUnit(IPrintPageInfo pageInfo, ISection section, IPrinterFactory printerFactory, ISectionFilterer sectionFilterer)
        {
            _pageInfo = pageInfo;
            _section = section;
            _printerFactory = printerFactory;
            _filterer = sectionFilterer;
            _printUnits = new List<IReportPackPrintUnit>();
        }

        public IEnumerable<PdfDocumentInfo> DocumentsInfo
        {
            get { yield break; }
        }

        public IEnumerable<IPdfDocument> Print()
        {
            // SelectMany reads the unit list lazily, so RegisterPrintUnits must have been called
            // with every unit before the printer reads the entries.
            var combinedDocInfo = new TableOfContentsInfo(_printUnits.SelectMany(u => u.DocumentsInfo));
            yield return _printerFactory.Create(combinedDocInfo, _filterer.Filter(_section)).Print(_pageInfo);
        }

        public void RegisterPrintUnits(IEnumerable<IReportPackPrintUnit> units)
        {
            _printUnits.AddRange(units);
        }
    }
}
