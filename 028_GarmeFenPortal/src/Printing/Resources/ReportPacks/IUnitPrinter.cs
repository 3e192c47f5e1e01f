/*
 * Prints a resource within a filtered section, using the page info, to a PDF document.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IUnitPrinter
	{
		IPdfDocument Print(Core.Resources.Resource resource, IFilteredSection section, IPrintPageInfo pageInfo);
	}
}
