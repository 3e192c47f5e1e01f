/*
 * Creates a printer for a resource, a table of contents, a section alone or a print error. The
 * first three take a filtered section.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Printing.Printers;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IPrinterFactory
	{
		IPrinter Create(Resource resource, IFilteredSection section);
		IPrinter Create(TableOfContentsInfo tocInfo, IFilteredSection section);
		IPrinter Create(IFilteredSection section);
		IPrinter Create(PrintErrorModel error);
	}
}
