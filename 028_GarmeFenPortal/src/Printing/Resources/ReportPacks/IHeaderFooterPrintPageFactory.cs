/*
 * Produces a section's header and footer page as a string, from a resource context and the page
 * size.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IHeaderFooterPrintPageFactory
	{
		string Create(IFilteredSection section, Resource context, Size<Pixels> pageSize);
	}
}
