/*
 * Maps a SQL Server user type, together with its system type, to a SqlDataType.
 */
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public interface IMsSqlServerSchemaDataTypeConverter
    {
        SqlDataType GetDataType(SqlServerDataType userType, SqlServerDataType systemType);
    }
}
