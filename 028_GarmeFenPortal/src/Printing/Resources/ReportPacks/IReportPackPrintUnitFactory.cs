/*
 * Creates a print unit from a report pack item with a repeat flag, or slices a sequence of units
 * into a single unit.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Resources.ReportPacks;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IReportPackPrintUnitFactory
    {
		IReportPackPrintUnit Create(ReportPackItem item, bool repeat);
		IReportPackPrintUnit Slice(IEnumerable<IReportPackPrintUnit> printUnits);
    }
}
