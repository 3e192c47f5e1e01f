/*
 * Base for one-dimensional table measurements, where the cell count comes from the length of the
 * subclass's size list.
 */
namespace GarmeFen.Resources.CellSets;

public abstract class LinearPivotTableDimensions : ILinearPivotTableDimensions
{
    public int NumberOfCells => CellSizes.Count;

    public abstract List<float> CellSizes { get; }
    public abstract float TotalHeadersSize { get; set; }
    public abstract float TableBorderSize { get; set; }
}
