/*
 * A two-way sort direction with no default member, so the zero value, Ascending, is also what an
 * unset field reads as.
 */
namespace GarmeFen.Resources.CellSets.SerializationModel
{
    public enum SortDirection
    {
        Ascending, Descending
    }
}
