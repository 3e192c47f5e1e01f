/*
 * Exposes a cell set's pivot table appearance and its chart appearance settings; the chart
 * settings may be null.
 */
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.CellSets;

public interface ICellSetAppearance
{
    [CanBeNull] ChartAppearanceSettings? ChartAppearance { get; }
    IPivotTableAppearanceSettings PivotTableAppearance { get; }
}
