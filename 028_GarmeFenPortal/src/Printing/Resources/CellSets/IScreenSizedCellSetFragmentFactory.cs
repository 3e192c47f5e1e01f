/*
 * Creates one scripted HTML fragment for a cell set, given a page size in pixels.
 */
using GarmeFen.Core;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public interface IScreenSizedCellSetFragmentFactory
    {
		IScriptedHtmlFragment Create(Size<Pixels> pageSize);
    }
}
