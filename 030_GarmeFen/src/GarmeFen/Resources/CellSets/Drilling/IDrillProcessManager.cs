/*
 * Turns the current data selections into the drill actions for a drill down or a drill up,
 * returned as a sequence.
 */
using System.Collections.Generic;

namespace GarmeFen.Resources.CellSets.Drilling
{
    public interface IDrillProcessManager
    {
        IEnumerable<IDrillAction> DrillDown(IDataSelections selections);

        IEnumerable<IDrillAction> DrillUp(IDataSelections selections);
    }
}
