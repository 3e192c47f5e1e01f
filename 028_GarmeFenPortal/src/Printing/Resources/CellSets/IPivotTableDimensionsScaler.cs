/*
 * Returns pivot table dimensions scaled by a float factor, given the dimensions as input.
 */
using GarmeFen.Core;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public interface IPivotTableDimensionsScaler
    {
		PivotTableDimensions Scale(PivotTableDimensions dimensions, float scale);
    }
}
