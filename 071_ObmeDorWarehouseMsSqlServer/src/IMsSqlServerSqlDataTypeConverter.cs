/*
 * Maps a data type name and its maximum length to a SqlDataType.
 */
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public interface IMsSqlServerSqlDataTypeConverter
    {
        SqlDataType GetDataType(string dataTypeName, int typeMaxLength);
    }
}
