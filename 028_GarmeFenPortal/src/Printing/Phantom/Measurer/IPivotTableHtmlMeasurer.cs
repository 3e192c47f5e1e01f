/*
 * Measures pivot table HTML into pivot table dimensions.
 */
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Printing.Phantom.Measurer
{
	public interface IPivotTableHtmlMeasurer
	{
		PivotTableDimensions MeasurePivotTable(string html);
	}
}
