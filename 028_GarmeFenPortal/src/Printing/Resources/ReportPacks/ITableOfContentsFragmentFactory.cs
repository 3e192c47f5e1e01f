/*
 * Creates a scripted HTML fragment from table of contents info.
 */
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface ITableOfContentsFragmentFactory
    {
		IScriptedHtmlFragment Create(TableOfContentsInfo tocInfo);
    }
}
