/*
 * Sizes along one direction of a pivot table: one size for each cell, settable totals for headers
 * and border, and the cell count.
 */
using System.Collections.Generic;

namespace GarmeFen.Resources.CellSets
{
    public interface ILinearPivotTableDimensions
    {
        List<float> CellSizes { get; }
        float TotalHeadersSize { get; set; }
        float TableBorderSize { get; set; }
        int NumberOfCells { get; }
    }
}
