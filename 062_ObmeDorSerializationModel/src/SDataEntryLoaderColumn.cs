/*
 * Column of a data-entry loader; its id, name and data type must be set at creation.
 */
namespace ObmeDor.SerializationModel
{
    public class SDataEntryLoaderColumn
    {
        public required string Id { get; set; }

        public required string ColumnName { get; set; }

        public required SDataType DataType { get; set; }
    }
}
