/*
 * Prints a report pack by building a print schedule and printing each scheduled item into its PDF
 * documents. All of them are then combined into one document in schedule order.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Portal.Printing.Printers.PdfSharp;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class ReportPackPrinter : IPrinter
    {
        private IPdfCombiner _combiner;
        private IReportPackPrintScheduleBuilder _reportPackPrintScheduleBuilder;

        public ReportPackPrinter(IPdfCombiner combiner, IReportPackPrintScheduleBuilder reportPackPrintScheduleBuilder)
        {
            _combiner = combiner;
            _reportPackPrintScheduleBuilder = reportPackPrintScheduleBuilder;
        }

        public IPdfDocument Print(IPrintPageInfo info)
        {
            return _combiner.Combine(PrintedReportPackItems);
        }

        /// <summary>
        /// Recomputed on each read, so the schedule is rebuilt and every item printed again. ToList
        /// runs all the printing before Combine receives the list.
        /// </summary>
        private IReadOnlyList<IPdfDocument> PrintedReportPackItems => _reportPackPrintScheduleBuilder.BuildPrintSchedule().SelectMany(x => x.Print()).ToList();
    }
}
