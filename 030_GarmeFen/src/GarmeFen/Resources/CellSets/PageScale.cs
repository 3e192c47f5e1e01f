/*
 * How a table is scaled onto pages, as returned by ILinearPaginationInfo.AllCellsOnOnePage; None
 * is the zero value.
 */
namespace GarmeFen.Resources.CellSets
{
    public enum PageScale
    {
        None,
        AllOnOnePage,
        AllColumnsOnOnePage,
        AllRowsOnOnePage,
        Custom
    }
}
