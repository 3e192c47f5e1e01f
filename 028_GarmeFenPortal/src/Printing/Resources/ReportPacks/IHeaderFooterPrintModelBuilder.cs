/*
 * Builds a print model for a section's header and footer, using a resource as context and the
 * pixel page size.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Pages.Printing;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IHeaderFooterPrintModelBuilder
	{
		PrintModel Build(IFilteredSection section, Resource context, Size<Pixels> pageSize);
	}
}
