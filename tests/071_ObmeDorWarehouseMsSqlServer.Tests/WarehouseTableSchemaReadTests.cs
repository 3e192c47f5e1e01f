/*
 * Checks that the warehouse command executor reads the schemas of several tables at once from
 * catalogue queries. The Catalogue fake records every query with its parameters and picks its
 * answer from fragments of the SQL text: a columns query, a primary-key query, a unique-constraint
 * query, and an empty answer for anything else. Each row starts with the schema and table name, so
 * the executor has to assign rows to their table, and a requested table with no rows comes back
 * without a value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Pooling;
using Serilog;
using Xunit;

namespace ObmeDor.Warehouse.MsSqlServer.Tests
{
    /// <summary>
    /// The executor reads a table's schema from the catalogue: columns in order with their types and collations, the
    /// primary key's columns as keys in key order, the unique constraints; a table the database lacks reads as none.
    /// </summary>
    public class WarehouseTableSchemaReadTests
    {
        private static IDataRow Row(params object[] values) => new ObmeDor.Core.Relational.DataRow(values);

        [Fact]
        public void A_tables_schema_is_built_from_its_catalogue_rows_and_a_missing_table_reads_as_none()
        {
            var catalogue = new Catalogue();
            var sql = new MsSqlServerModifySqlGenerator(new MsSqlServerWarehouseQuerySqlGenerator(new MsSqlServerIdentifierSqlGenerator(),
                MsSqlServerWarehouseSchemaInfo.Default, new MsSqlServerQueryDataTypeNameGenerator()));
            // The catalogue fake is passed as the executor's query executor, so every catalogue
            // read in this test goes to it.
            var executor = new MsSqlServerWarehouseCommandExecutor(new WarehouseDatabaseName("Hub"), 1000, MsSqlServerWarehouseSchemaInfo.Default,
                new MsSqlServerQueryDataTypeNameGenerator(), Guid.Empty, new MsSqlServerSchemaDataTypeConverter(new MsSqlServerSqlDataTypeConverter()),
                null, null, new SqlServerCollationParser(), catalogue, null, null, null, null, sql, null, null);
            var sales = new NamedTableId("Warehouse", "Sales");
            var missing = new NamedTableId("Warehouse", "Gone");

            // Both ids are read in one call, and the result is keyed by the ids as passed in.
            var schemas = executor.GetWarehouseTableSchemas(new ITableId[] { sales, missing }, CancellationToken.None);

            var schema = schemas[sales].Value;
            Assert.False(schemas[missing].HasValue);
            // The primary-key row holds key ordinal (byte)1, but OrderNo is expected at KeyOrdinal
            // 0, so the ordinal becomes zero-based. Region is in no key, so its null ordinal is
            // mapped to -1 for the comparison, and its nullability comes from the true in its
            // column row.
            Assert.Equal(new[] { ("OrderNo", true, 0, false), ("Region", false, -1, true) },
                schema.Columns.Select(c => (c.Name, c.IsKey, c.KeyOrdinal ?? -1, c.IsNullable)));
            // The length 100 in Region's column row becomes the NVARCHAR length.
            Assert.Equal(100, ((SqlStringDataType)schema.Columns[1].DataType).Length);
            // The collation name in Region's row is parsed into a Collation object.
            Assert.NotNull(schema.Columns[1].Collation);
            // The unique-constraint row names only Region, so the one constraint holds just that
            // column.
            Assert.Equal(new[] { "Region" }, schema.Constraints.Single().Columns);
            Assert.Equal((true, false, false), (schema.PrimaryKeyIsClustered, schema.Constraints.Single().Clustered, schema.IsColumnStore));
            // The table names went in as parameters, not as text.
            Assert.All(catalogue.Queries, q => Assert.Equal(new object[] { "Warehouse", "Sales", "Warehouse", "Gone" }, q.Parameters.Select(p => p.Value)));
        }

        private sealed class Catalogue : IDatabaseQueryExecutor
        {
            /// <summary>
            /// Kept in call order so the test can check what each catalogue query was sent.
            /// </summary>
            public readonly List<(string Sql, SqlParameter[] Parameters)> Queries = new();

            public IDatabaseDataTable ExecuteTableQuery(string sql, ILogger logger, CancellationToken cancellationToken, params SqlParameter[] parameters)
            {
                Queries.Add((sql, parameters));
                // Both CRLF and LF are accepted, so the match doesn't depend on how the query text
                // ends its lines. Only text where the alias "c" ends a line, or "is_primary_key =
                // 1" is directly followed by an ORDER line, is taken for the columns or
                // primary-key query.
                var rows = sql.Contains("sys.columns c\r\n") || sql.Contains("sys.columns c\n")
                    ? new[] { Row("Warehouse", "Sales", "OrderNo", "int", "int", 4, false, null, true),
                              Row("Warehouse", "Sales", "Region", "nvarchar", "nvarchar", 100, true, "Latin1_General_CI_AS", false) }
                    : sql.Contains("is_primary_key = 1\r\nORDER") || sql.Contains("is_primary_key = 1\nORDER")
                        ? new[] { Row("Warehouse", "Sales", "PK_Sales", "OrderNo", (byte)1) }
                        : sql.Contains("is_unique_constraint")
                            ? new[] { Row("Warehouse", "Sales", "UQ_Region", "Region", (byte)2) }
                            : new IDataRow[0];
                // The answer table has no column definitions, so the executor must read row values
                // by position.
                return new DatabaseDataTable(new DataTableSchema(new DataRowColumn[0]), rows);
            }

            public void ExecuteNonQuery(IReadOnlyList<ISqlQuery> queries, ILogger logger, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IPooledResourceContext<DbConnection> GetConnectionContext() => throw new NotSupportedException();
            public void RefreshConnections() => throw new NotSupportedException();
            public IEnumerable<IDataRow> GetQueryRows(string sql, ILogger logger, CancellationToken cancellationToken, params SqlParameter[] parameters) => throw new NotSupportedException();
            public IEnumerable<IDataRow> GetQueryRowsInTransaction(string sql, ILogger logger, IsolationLevel isolationLevel, CancellationToken cancellationToken) => throw new NotSupportedException();
            public bool ExecuteExists(string query, ILogger logger, CancellationToken cancellationToken, params SqlParameter[] parameters) => throw new NotSupportedException();
            public long ExecuteNonQuery(ISqlQuery query, ILogger logger, IConnectionEventLogger connectionEventLogger, CancellationToken cancellationToken) => throw new NotSupportedException();
            public long ExecuteNonQuery(string query, ILogger logger, IConnectionEventLogger connectionEventLogger, CancellationToken cancellationToken, params SqlParameter[] parameters) => throw new NotSupportedException();
            public object ExecuteScalar(ISqlQuery query, ILogger logger, CancellationToken cancellationToken) => throw new NotSupportedException();
            public void Dispose() { }
        }
    }
}
