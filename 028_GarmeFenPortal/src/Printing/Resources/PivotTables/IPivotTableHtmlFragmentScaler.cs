/*
 * Takes a scripted pivot table fragment and returns a version scaled by a float factor.
 */
using GarmeFen.Core;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
	public interface IPivotTableHtmlFragmentScaler
    {
		IScriptedHtmlFragment ScaleFragment(IScriptedHtmlFragment pivotTable, float scaleFactor);
    }
}
