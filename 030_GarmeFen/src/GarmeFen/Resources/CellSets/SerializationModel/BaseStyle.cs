/*
 * Table parts that a style can target; Table is the zero value.
 */
namespace GarmeFen.Resources.CellSets.SerializationModel
{
    public enum BaseStyle
    {
        Table, PrimaryRow, AlternateRow, Header, ColumnHeader, RowHeader
    }
}
