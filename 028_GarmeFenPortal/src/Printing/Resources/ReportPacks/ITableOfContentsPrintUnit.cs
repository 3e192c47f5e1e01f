/*
 * A report pack print unit that is also handed the other print units through RegisterPrintUnits.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface ITableOfContentsPrintUnit : IReportPackPrintUnit
    {
		void RegisterPrintUnits(IEnumerable<IReportPackPrintUnit> units);
    }
}
