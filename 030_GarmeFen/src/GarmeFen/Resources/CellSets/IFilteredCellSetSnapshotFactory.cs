/*
 * Builds a new snapshot from an existing one behind the same interface, so the result can stand
 * wherever a snapshot is used.
 */
namespace GarmeFen.Resources.CellSets
{
    public interface IFilteredCellSetSnapshotFactory
    {
        ICellSetSnapshot Create(ICellSetSnapshot snapshot);
    }
}
