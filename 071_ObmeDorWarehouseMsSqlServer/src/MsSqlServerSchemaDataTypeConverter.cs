/*
 * Turns a column's user and system type descriptions into a generic SqlDataType. It uses the
 * name-based converter and falls back to a string type when that converter does not recognise the
 * name.
 */
using Autofac.AttributeExtensions;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse.MsSqlServer
{
    [SingleInstance(As = new[] { typeof(IMsSqlServerSchemaDataTypeConverter) })]
    public class MsSqlServerSchemaDataTypeConverter : IMsSqlServerSchemaDataTypeConverter
    {
        private readonly IMsSqlServerSqlDataTypeConverter _sqlTypeConverter;

        public MsSqlServerSchemaDataTypeConverter(IMsSqlServerSqlDataTypeConverter sqlTypeConverter)
        {
            _sqlTypeConverter = sqlTypeConverter;
        }

        public SqlDataType GetDataType(SqlServerDataType userType, SqlServerDataType systemType)
        {
            // The system type wins whenever it is present; the user type is used only when it is
            // null.
            var sqlDataTypeInfo = systemType ?? userType;
            // For the fallback, the length always comes from userType, even when systemType
            // supplied the name.
            return _sqlTypeConverter.GetDataType(sqlDataTypeInfo.Name, sqlDataTypeInfo.MaxLength)
                   ?? CreateStringDataType(userType.MaxLength);
        }

        private static SqlStringDataType CreateStringDataType(int maxLength)
        {
            // Zero or negative lengths give Max; 50 gives a 50-length string.
            return maxLength <= 0 ? SqlStringDataType.Max : new SqlStringDataType(maxLength);
        }
    }
}
