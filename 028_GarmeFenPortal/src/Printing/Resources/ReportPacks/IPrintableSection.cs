/*
 * Pairs a filtered section with the printer for its content.
 */
using GarmeFen.Portal.Printing.Printers;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IPrintableSection
	{
		IFilteredSection Section { get; }
		IPrinter ContentPrinter { get; }
	}
}
