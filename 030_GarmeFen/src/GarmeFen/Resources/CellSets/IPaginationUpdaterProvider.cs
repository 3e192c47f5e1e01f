/*
 * Supplies a pagination updater for a given table measurer and a title height in pixels.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Resources.CellSets
{
    public interface IPaginationUpdaterProvider
    {
        IPaginationUpdater Get(IPivotTableMeasurer measurer, Pixels titleHeight);
    }
}
