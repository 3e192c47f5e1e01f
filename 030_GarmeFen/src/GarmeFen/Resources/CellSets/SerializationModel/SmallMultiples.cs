/*
 * Which axes are split into small multiples; None is the zero value, and Both covers columns and
 * rows.
 */
namespace GarmeFen.Resources.CellSets.SerializationModel
{
    public enum SmallMultiples
    {
        None, Columns, Rows, Both
    }
}
