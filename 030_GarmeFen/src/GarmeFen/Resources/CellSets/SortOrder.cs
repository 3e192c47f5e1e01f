/*
 * Unlike SortDirection, this starts with Default, so an unset sort order names no direction.
 */
namespace GarmeFen.Resources.CellSets
{
    public enum SortOrder
    {
        Default,
        Ascending,
        Descending
    }
}
