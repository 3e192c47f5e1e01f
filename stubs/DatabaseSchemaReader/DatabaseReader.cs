// Part of the DatabaseSchemaReader stand-in (not served): reads the tables and views of a SQL Server database, with
// their columns in column order, from INFORMATION_SCHEMA over the given connection (opened for the read if it is
// closed), limited to one schema when Owner is set.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DatabaseSchemaReader.DataSchema;

namespace DatabaseSchemaReader
{
    public class DatabaseReader : IDisposable
    {
        private const string ColumnsSql =
            "SELECT c.TABLE_SCHEMA, c.TABLE_NAME, c.COLUMN_NAME, c.DATA_TYPE, c.IS_NULLABLE " +
            "FROM INFORMATION_SCHEMA.COLUMNS c JOIN INFORMATION_SCHEMA.TABLES t " +
            "ON t.TABLE_SCHEMA = c.TABLE_SCHEMA AND t.TABLE_NAME = c.TABLE_NAME " +
            "WHERE t.TABLE_TYPE = @tableType AND (@owner IS NULL OR c.TABLE_SCHEMA = @owner) " +
            "ORDER BY c.TABLE_SCHEMA, c.TABLE_NAME, c.ORDINAL_POSITION";

        private readonly DbConnection _connection;

        public DatabaseReader(DbConnection connection)
        {
            _connection = connection;
        }

        public int CommandTimeout { get; set; } = 30;

        public string Owner { get; set; }

        /// <summary>
        /// Tables come back here with their columns filled in. DatabaseSchemaReader's quick view
        /// gives only table names and schemas, without columns.
        /// </summary>
        public IList<DatabaseTable> TablesQuickView() => Read<DatabaseTable>("BASE TABLE");

        public IList<DatabaseView> AllViews() => Read<DatabaseView>("VIEW");

        /// <summary>
        /// The SQL Server INFORMATION_SCHEMA query with @ parameters is always used, whatever the
        /// connection's provider. DatabaseSchemaReader picks its queries according to the provider.
        /// </summary>
        private IList<T> Read<T>(string tableType) where T : DatabaseTable, new()
        {
            var tables = new List<T>();
            var wasClosed = _connection.State == ConnectionState.Closed;
            if (wasClosed)
                _connection.Open();
            try
            {
                using (var command = _connection.CreateCommand())
                {
                    command.CommandText = ColumnsSql;
                    command.CommandTimeout = CommandTimeout;
                    AddParameter(command, "@tableType", tableType);
                    AddParameter(command, "@owner", (object)Owner ?? DBNull.Value);
                    using (var reader = command.ExecuteReader())
                    {
                        T table = null;
                        while (reader.Read())
                        {
                            var schema = reader.GetString(0);
                            var name = reader.GetString(1);
                            if (table == null || table.SchemaOwner != schema || table.Name != name)
                            {
                                table = new T { SchemaOwner = schema, Name = name };
                                tables.Add(table);
                            }

                            table.Columns.Add(new DatabaseColumn
                            {
                                Name = reader.GetString(2),
                                DbDataType = reader.GetString(3),
                                Nullable = string.Equals(reader.GetString(4), "YES", StringComparison.OrdinalIgnoreCase)
                            });
                        }
                    }
                }
            }
            finally
            {
                if (wasClosed)
                    _connection.Close();
            }

            return tables;
        }

        private static void AddParameter(DbCommand command, string name, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }

        public void Dispose()
        {
        }
    }
}
