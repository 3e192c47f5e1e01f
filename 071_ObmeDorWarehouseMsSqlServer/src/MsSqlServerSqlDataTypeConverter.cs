/*
 * Maps a SQL Server type name and column size to a generic SqlDataType. Matching ignores case.
 * Names it does not recognise give null, which lets callers choose their own fallback.
 */
using Autofac.AttributeExtensions;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse.MsSqlServer
{
    [SingleInstance(As = new[] { typeof(IMsSqlServerSqlDataTypeConverter) })]
    public class MsSqlServerSqlDataTypeConverter : IMsSqlServerSqlDataTypeConverter
    {
        public SqlDataType GetDataType(string sqlDataType, int columnSize)
        {
            // ToLowerInvariant makes "NVARCHAR" and "nvarchar" hit the same case.
            switch (sqlDataType.ToLowerInvariant())
            {
                case "bit":
                    return new SqlBooleanDataType();
                case "int":
                case "tinyint":
                case "smallint":
                case "bigint":
                    return new SqlIntegerDataType();
                case "decimal":
                case "numeric":
                case "smallmoney":
                case "money":
                case "float":
                case "real":
                // time is grouped with the numeric types and maps to decimal, not to a date type.
                case "time":
                    return new SqlDecimalDataType();
                case "varchar":
                case "nvarchar":
                case "nchar":
                case "ntext":
                case "text":
                case "char":
                    // SQL Server reports (max) columns with length -1, so -1 or 0 gives Max; 100
                    // gives a 100-length string.
                    return columnSize > 0 ? new SqlStringDataType(columnSize) : SqlStringDataType.Max;
                case "uniqueidentifier":
                    return SqlStringDataType.Guid;
                case "sql_variant":
                    return SqlStringDataType.Default;
                case "date":
                    return new SqlDateDataType();
                case "datetime":
                case "smalldatetime":
                case "datetime2":
                    return new SqlDateTimeDataType();
                case "datetimeoffset":
                    // Only datetimeoffset maps to the Utc variant; the other date-time names map
                    // to a plain SqlDateTimeDataType.
                    return SqlDateTimeDataType.Utc;
                case "binary":
                case "varbinary":
                    return columnSize > 0 ? new SqlBinaryDataType(columnSize) : SqlBinaryDataType.Max;
                case "geometry":
                case "image":
                case "hierarchyid":
                case "geography":
                    return SqlBinaryDataType.Max;
                case "timestamp":
                    // timestamp (rowversion) always takes 8 bytes, so its size is fixed.
                    return new SqlBinaryDataType(8);
                case "xml":
                    return SqlStringDataType.Max;
            }
            // Returned for every unlisted name.
            return null;
        }
    }
}
