/*
 * Prints table of contents info as a printable HTML document.
 */
namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface ITableOfContentsHtmlPrinter
	{
		IPrintableHtmlDocument Print(TableOfContentsInfo tocInfo);
	}
}
