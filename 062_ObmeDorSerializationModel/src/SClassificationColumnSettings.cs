/*
 * Column id, database object name and data type of the classification column.
 */
namespace ObmeDor.SerializationModel
{
    public class SClassificationColumnSettings
    {
        public SColumnId ColumnId { get; set; }
        public SDatabaseObjectName Name { get; set; }
        public SDataType DataType { get; set; }
    }
}
