/*
 * Pairs a column name with its DataType, as PrepareGetData column lists do.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class ColumnNameAndDataType
    {
        public string Name { get; set; }
        public DataType DataType { get; set; }
    }
}
