/*
 * Creates a print unit from a report pack item and a localized exception.
 */
using GarmeFen.Core;
using GarmeFen.Resources.ReportPacks;
using Pelvazo.Exceptions;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IReportPackItemErrorPrintUnitFactory
    {
		IReportPackPrintUnit Create(ReportPackItem item, LocalizedException exception);
    }
}
