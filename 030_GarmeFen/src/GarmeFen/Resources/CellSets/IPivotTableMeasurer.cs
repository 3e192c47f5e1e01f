/*
 * Measures the part of a pivot table within the given row and column ranges at a scale and returns
 * its dimensions.
 */
namespace GarmeFen.Resources.CellSets
{
    public interface IPivotTableMeasurer
    {
        PivotTableDimensions GetDimensions(float scale, CellRange rowsToPrint, CellRange columnsToPrint);
    }
}
