/*
 * GetOrAdd takes a row range, a column range, a footnote offset and a scale factor, plus a factory
 * delegate that produces a scripted HTML fragment.
 */
using System;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public interface IPivotTableHtmlCache
	{
		IScriptedHtmlFragment GetOrAdd(CellRange rows, CellRange columns, int footnotesOffset, float scaleFactor, Func<IScriptedHtmlFragment> newValueFactory);
	}
}
