/*
 * Maps a DataTable column's CLR type to the relational DataType by matching the upper-cased type
 * name without its namespace. For example, System.Int32 is matched as INT32 and byte[] as BYTE[].
 * Types with no case, such as Char or UInt32, return null, which callers must handle.
 */
using System;
using System.Data;
using ObmeDor.Core.Relational;

namespace ObmeDor.MigrationAssistant.CubeXpress
{
    class DsvDataColumnDataTypeConverter
    {
        public DataType GetDataType(DataColumn dataColumn)
        {
            switch (dataColumn.DataType.Name.ToUpperInvariant())
            {
                case "DATETIMEOFFSET":
                    return DateTimeDataType.Utc;

                case "BIT":
                case "BOOLEAN":
                    return new BooleanDataType();

                case "INT":
                case "TINYINT":
                case "BIGINT":
                case "SMALLINT":
                case "BYTE":
                    return new IntegerDataType();

                case "INT64":
                case "INT32":
                case "INT16":
                    return new IntegerDataType();

                case "DECIMAL":
                case "DOUBLE":
                case "SINGLE":
                // TimeSpan is mapped to a numeric type, not to a date or string type.
                case "TIMESPAN":
                case "REAL":
                case "FLOAT":
                    return new NumericDataType();

                case "STRING":
                    // DataColumn.MaxLength is -1 when unset, which falls to
                    // StringDataType.Default; a limit of 50 gives StringDataType(50).
                    return dataColumn.MaxLength > 0 ? new StringDataType(dataColumn.MaxLength) : StringDataType.Default;

                case "GUID":
                    return StringDataType.Guid;

                case "OBJECT":
                    return StringDataType.Default;

                case "DATE":
                    return new DateDataType();

                case "DATETIME":
                    // Plain DateTime passes null, whereas DateTimeOffset maps to the Utc variant.
                    return new DateTimeDataType(null);

                case "SQLHIERARCHYID":
                case "BYTE[]":
                case "SQLGEOGRAPHY":
                case "SQLGEOMETRY":
                    return BinaryDataType.Max;
                case "TYPE":
                    return StringDataType.Default;

                default:
                    return null;
            }
        }
    }
}
