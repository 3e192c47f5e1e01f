/*
 * Turns an open SQL Server data reader into portable columns and rows. The column list comes from
 * the reader's schema table and is built eagerly, while rows are produced lazily as the caller
 * enumerates them. Each cell passes through ReadCell, which maps SQL Server values to plain .NET
 * values. Once the rows run out, any later result sets are read through and dropped before the
 * enumeration ends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Microsoft.SqlServer.Server;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Text;
using DataRow = ObmeDor.Core.Relational.DataRow;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlServerQueryDataReader : ISqlQueryDataReader
    {
        private readonly IMsSqlServerSqlDataTypeConverter dataTypeConverter;

        public MsSqlServerQueryDataReader(IMsSqlServerSqlDataTypeConverter dataTypeConverter)
        {
            this.dataTypeConverter = dataTypeConverter;
        }

        /// <summary>
        /// The schema is copied to an array before any row is read, so the columns are fixed before
        /// ReadRows starts advancing the shared reader.
        /// </summary>
        public (IReadOnlyList<ISqlColumn> Columns, IEnumerable<IDataRow> Rows) ReadData(ICommandCancellingDataReader reader)
        {
            var schema = GetColumnsInner(reader).ToArray();
            IReadOnlyList<ISqlColumn> sqlColumns = schema;
            return (sqlColumns, ReadRows(reader, schema));
        }

        /// <summary>
        /// Reads every row of an already-open reader as <see cref="IDataRow"/> instances, skipping schema
        /// construction.
        /// </summary>
        public IEnumerable<IDataRow> ReadDataRows(ICommandCancellingDataReader reader)
        {
            // Type names are fetched once per ordinal here, not for every cell, and every reader
            // column is kept, even types the converter would reject.
            var fieldCount = reader.FieldCount;
            var dataTypeNames = new string[fieldCount];
            for (var i = 0; i < fieldCount; i++)
            {
                dataTypeNames[i] = reader.GetDataTypeName(i);
            }

            while (reader.Read())
            {
                var values = new object[fieldCount];
                for (var i = 0; i < fieldCount; i++)
                {
                    values[i] = ReadCell(reader, i, dataTypeNames[i]);
                }

                yield return new DataRow(values);
            }

            // This loop runs only after the last row has been yielded, so it runs only if the
            // caller enumerates to the end.
            while (reader.NextResult())
            {
            }
        }

        private static IEnumerable<IDataRow> ReadRows(ICommandCancellingDataReader reader, Column[] schema)
        {
            while (reader.Read())
            {
                // Values follow the filtered schema, not the reader's columns, so a column dropped
                // in GetColumnsInner leaves no slot in the row.
                yield return new DataRow(schema.Select(c => ReadCell(reader, c.Ordinal, c.SqlDataType)));
            }

            while (reader.NextResult())
            {
            }
        }

        private IEnumerable<Column> GetColumnsInner(IDataReader reader)
        {
            var dataTable = reader.GetSchemaTable();

            // A reader with no schema table yields no columns, and ReadRows then builds rows with
            // no values.
            if (dataTable == null)
            {
                yield break;
            }

            foreach (var row in dataTable.Rows.Cast<System.Data.DataRow>())
            {
                var sqlDataTypeName = (string)row["DataTypeName"];
                var dataType = dataTypeConverter.GetDataType(sqlDataTypeName, (int)row["ColumnSize"]);
                // Columns whose type the converter cannot map are left out of the schema, and so
                // out of every row read through ReadData.
                if (dataType == null)
                {
                    continue;
                }

                var columnName = row["ColumnName"].ToString();
                // The ordinal is taken from the schema row, while the stored name has its control
                // characters removed.
                yield return new Column(columnName.RemoveControlCharacters(), dataType, (int)row["ColumnOrdinal"],
                    sqlDataTypeName);
            }
        }

        /// <summary>
        /// ReadCell returns null for DBNull and converts a few SQL types by name. Any other value
        /// is returned as the reader gives it.
        /// </summary>
        private static object ReadCell(ICommandCancellingDataReader reader, int ordinal, string sqlDataTypeName)
        {
            try
            {
                var value = reader.GetValue(ordinal);
                if (value is DBNull)
                {
                    return null;
                }

                if (sqlDataTypeName == "nchar" || sqlDataTypeName == "char")
                {
                    // SQL Server space-pads CHAR/NCHAR values. Strip the trailing padding.
                    if (value is string charValue)
                    {
                        // With an empty array, TrimEnd trims trailing whitespace.
                        value = charValue.TrimEnd(Array.Empty<char>());
                    }
                }
                else if (sqlDataTypeName == "binary")
                {
                    // Only trailing zero bytes are removed: for example, 01 00 02 00 00 becomes 01
                    // 00 02, and an all-zero value becomes empty.
                    return ((byte[])value).AsEnumerable().Reverse().SkipWhile(b => b == 0).Reverse().ToArray();
                }
                else if (sqlDataTypeName == "datetimeoffset")
                {
                    return ((DateTimeOffset)value).UtcDateTime;
                }
                else if (sqlDataTypeName == "time")
                {
                    // The result is seconds as a decimal: 01:02:03.5 is 3723500 ms, which becomes
                    // 3723.5.
                    return (decimal)((TimeSpan)value).TotalMilliseconds / 1000M;
                }
                else if (sqlDataTypeName.EndsWith("geometry") ||
                    sqlDataTypeName.EndsWith("geography") ||
                    sqlDataTypeName.EndsWith("hierarchyid"))
                {
                    return ToBinary((IBinarySerialize)value);
                }

                return value;
            }
            catch (OverflowException)
            {
                if (IsDecimalSqlType(sqlDataTypeName))
                {
                    // When a decimal value overflows the .NET type, its full-precision text is
                    // returned instead, read from the inner reader cast to SqlDataReader.
                    return ((SqlDataReader)reader.InnerReader).GetSqlDecimal(ordinal).ToString();
                }

                throw;
            }
        }

        private static byte[] ToBinary(IBinarySerialize serializable)
        {
            using var memoryStream = new MemoryStream();
            using var writer = new BinaryWriter(memoryStream);

            serializable.Write(writer);

            return memoryStream.ToArray();
        }

        private static bool IsDecimalSqlType(string sqlDataType)
        {
            return sqlDataType == "numeric" ||
                   sqlDataType == "decimal" ||
                   sqlDataType == "money" ||
                   sqlDataType == "smallmoney";
        }

        private class Column : ISqlColumn
        {
            public Column(string columnName, SqlDataType dataType, int ordinal, string sqlDataType)
            {
                ColumnName = columnName;
                DataType = dataType;
                Ordinal = ordinal;
                SqlDataType = sqlDataType;
            }

            public string ColumnName { get; }
            public SqlDataType DataType { get; }
            public int Ordinal { get; }
            public string SqlDataType { get; }
        }
    }
}
