/*
 * Creates report pack print units for a resource item, a table of contents or a blank page, each
 * with page info and a section. The resource and blank-page units also take repeat-by contexts.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.ReportPacks;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IPrintUnitFactory
    {
		IReportPackPrintUnit CreateResourcePrintUnit(ResourceReportPackItem item, IPrintPageInfo pageInfo, ISection section, IEnumerable<IRepeatByContext> contexts);
		IReportPackPrintUnit CreateTableOfContentsPrintUnit(IPrintPageInfo pageInfo, ISection section);
		IReportPackPrintUnit CreateBlankPagePrintUnit(IPrintPageInfo pageInfo, ISection section, IEnumerable<IRepeatByContext> contexts);
    }
}
