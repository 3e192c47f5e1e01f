/*
 * Takes a sequence of scripted HTML fragments and a pixel page size, and returns a sequence of
 * fragments with page alignment added.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public interface ICellSetFragmentPageAligner
	{
		IEnumerable<IScriptedHtmlFragment> AddPageAlignment(IEnumerable<IScriptedHtmlFragment> fragments, Size<Pixels> pageSize);
	}
}
