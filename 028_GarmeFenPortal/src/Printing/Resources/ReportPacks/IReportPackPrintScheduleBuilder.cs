/*
 * Builds the sequence of print units that make up a report pack, with no arguments.
 */
using System.Collections.Generic;
using GarmeFen.Resources.ReportPacks;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IReportPackPrintScheduleBuilder
	{
		IEnumerable<IReportPackPrintUnit> BuildPrintSchedule();
	}
}
