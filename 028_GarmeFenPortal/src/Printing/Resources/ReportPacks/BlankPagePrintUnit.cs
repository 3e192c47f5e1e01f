/*
 * Produces one PDF per repeat-by context from a single section. For each context the section is
 * filtered, a printer is created for the filtered section, and that printer prints it with the
 * shared page info. The matching document-info entries describe each result as an untitled
 * one-page document that is kept out of the table of contents.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class BlankPagePrintUnit : IReportPackPrintUnit
    {
        private readonly IReadOnlyList<IRepeatByContext> _contexts;
        private IPrintPageInfo _pageInfo;
        private ISection _section;
        private IPrinterFactory _printerFactory;
        private ISectionFilterer _filterer;

        public BlankPagePrintUnit(IPrintPageInfo pageInfo, ISection section, IPrinterFactory printerFactory, ISectionFilterer sectionFilterer, IEnumerable<IRepeatByContext> contexts)
        {
            _pageInfo = pageInfo;
            _section = section;
            _printerFactory = printerFactory;
            _filterer = sectionFilterer;
            // Copied into an array so that DocumentsInfo and Print walk the same fixed set of
            // contexts in the same order.
            _contexts = contexts.ToArray();
        }

        public IEnumerable<PdfDocumentInfo> DocumentsInfo
        {
            get { return _contexts.Select(_ => new PdfDocumentInfo(string.Empty, includeInToc: false, pageCount: 1)); }
        }
            
        public IEnumerable<IPdfDocument> Print()
        {
            // The query is lazy: nothing is filtered or printed until the caller enumerates it,
            // and each new enumeration prints everything again.
            return _contexts
                .Select(context => _filterer.Filter(_section, context))
                .Select(section => _printerFactory.Create(section).Print(_pageInfo));
        }
    }
}
