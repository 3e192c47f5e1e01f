/*
 * Creates a cell set color provider from appearance settings and a snapshot.
 */
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.Charts;

public interface IChartColorProviderFactory
{
    ICellSetColorProvider CreateCellSetColorProvider(ICellSetAppearance appearance, ICellSetSnapshot snapshot);
}
