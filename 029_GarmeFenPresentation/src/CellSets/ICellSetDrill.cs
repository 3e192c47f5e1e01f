/*
 * Drills a cell set down or up on a given set of data selections.
 */
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.CellSets;

public interface ICellSetDrill
{
    void DrillDown(IDataSelections selections);
    void DrillUp(IDataSelections selections);
}
