/*
 * Builds a table of contents print model from table of contents info.
 */
using GarmeFen.Core;
using GarmeFen.Portal.Pages.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface ITableOfContentsPrintModelBuilder
    {
		TableOfContentsPrintModel Build(TableOfContentsInfo tocInfo);
    }
}
