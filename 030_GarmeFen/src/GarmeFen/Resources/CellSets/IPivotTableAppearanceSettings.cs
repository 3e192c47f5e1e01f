/*
 * Colors and page sizes for drawing a pivot table: a color string for a cell, or for a row or
 * column, looked up by tuple, plus integer page sizes across and down.
 */
using Pelvazo.Query.CubeModel;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.CellSets
{
    public interface IPivotTableAppearanceSettings
    {
        string GetCellColor(IPelvazoTuple tuple);

        string GetRowOrColumnColor(IPelvazoTuple tuple);

        int HorizontalPageSize { get; }

        int VerticalPageSize { get; }
    }
}
