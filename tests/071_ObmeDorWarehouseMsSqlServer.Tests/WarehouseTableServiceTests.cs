/*
 * Checks the ALTER statements the warehouse table service sends when a table's desired schema
 * differs from its existing one. Service() wires the service to the SQL Server generators and to
 * an Executor fake, which answers every catalogue look-up with a single name chosen from the query
 * text and records each batch passed to ExecuteNonQuery. The tests compare the statement order
 * within the single batch: the key, constraints and indexes must be dropped before the column
 * changes that need them gone, and rebuilt afterwards.
 */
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
    public class WarehouseTableServiceTests
    {
        private static readonly NamedTableId Sales = new NamedTableId("Warehouse", "Sales");

        /// <summary>
        /// A key ordinal makes the column a key column that is not nullable; without one the column
        /// is a nullable non-key column.
        /// </summary>
        private static WarehouseTableColumn Column(string name, SqlDataType type, int? keyOrdinal = null) =>
            new WarehouseTableColumn(name, type, keyOrdinal != null, keyOrdinal == null, keyOrdinal, null);

        /// <summary>
        /// One resolver and one data-type name generator are shared by the query generator and the
        /// service, and the fake is returned too so the tests can read its batches.
        /// </summary>
        private static (WarehouseTableService Service, Executor Executor) Service()
        {
            var names = new PhysicalNames();
            var dataTypes = new MsSqlServerQueryDataTypeNameGenerator();
            var sql = new MsSqlServerWarehouseQuerySqlGenerator(new MsSqlServerIdentifierSqlGenerator(), names, dataTypes);
            var executor = new Executor();
            return (new WarehouseTableService(executor, sql, new MsSqlServerModifySqlGenerator(sql), names, dataTypes), executor);
        }

        /// <summary>
        /// The pipeline's table gains a column, drops one (with its index), widens another and takes it into
        /// the key: the key is dropped and rebuilt around the column changes, and the dropped column goes last.
        /// </summary>
        [Fact]
        public void A_changed_pipeline_table_is_altered_by_one_script_in_order()
        {
            // Against the desired schema below: Id stays as key 1; Name widens from 50 to 100 and
            // becomes key 2; Obsolete is dropped; Amount is new.
            var existing = new WarehouseTableSchema(new[]
            {
                Column("Id", new SqlIntegerDataType(), 1), Column("Name", new SqlStringDataType(50)), Column("Obsolete", new SqlIntegerDataType()),
            });
            var desired = new WarehouseTableSchema(new[]
            {
                Column("Id", new SqlIntegerDataType(), 1), Column("Name", new SqlStringDataType(100), 2), Column("Amount", new SqlDecimalDataType()),
            });
            var (service, executor) = Service();

            service.AlterTable(Sales, desired, existing, Log.Logger, CancellationToken.None);

            // The primary key is dropped first, because SQL Server won't alter a column in a key
            // that still exists. Name turns NOT NULL since it now belongs to the key, and the key
            // is rebuilt clustered on Id, Name in key order. The index on Obsolete goes right
            // before its column, and both names come from the fake's look-ups.
            Assert.Equal(new[]
            {
                "ALTER TABLE [Warehouse].[Sales] DROP CONSTRAINT [PK_Sales]",
                "ALTER TABLE [Warehouse].[Sales] ADD [Amount] DECIMAL(38, 9)",
                "ALTER TABLE [Warehouse].[Sales] ALTER COLUMN [Name] NVARCHAR(100) NOT NULL",
                "ALTER TABLE [Warehouse].[Sales] ADD PRIMARY KEY CLUSTERED ([Id],[Name])",
                "DROP INDEX [IX_Obsolete] ON [Warehouse].[Sales]",
                "ALTER TABLE [Warehouse].[Sales] DROP COLUMN [Obsolete]",
            }, Assert.Single(executor.Batches));
        }

        [Fact]
        public void Changed_unique_constraints_are_dropped_and_added_back_and_an_unchanged_table_sends_nothing()
        {
            var columns = new[] { Column("Id", new SqlIntegerDataType(), 1), Column("Code", new SqlStringDataType(10)) };
            var existing = new WarehouseTableSchema(columns, new[] { new WarehouseTableUniqueConstraint(new[] { "Code" }, false) });
            // The same column list in a List instead of an array, so the constraints must be
            // compared by content for this schema to count as unchanged.
            var same = new WarehouseTableSchema(columns, new[] { new WarehouseTableUniqueConstraint(new List<string> { "Code" }, false) });
            var desired = new WarehouseTableSchema(columns, new[] { new WarehouseTableUniqueConstraint(new[] { "Id", "Code" }, false) });
            var (service, executor) = Service();

            service.AlterTable(Sales, same, existing, Log.Logger, CancellationToken.None);
            // An unchanged schema sends no batch at all, not even an empty one.
            Assert.Empty(executor.Batches);

            service.AlterTable(Sales, desired, existing, Log.Logger, CancellationToken.None);
            // The changed constraint is dropped under the name the catalogue gives and then added
            // back with its new columns; its false clustered flag gives NONCLUSTERED.
            Assert.Equal(new[]
            {
                "ALTER TABLE [Warehouse].[Sales] DROP CONSTRAINT [UQ_Code]",
                "ALTER TABLE [Warehouse].[Sales] ADD UNIQUE NONCLUSTERED ([Id],[Code])",
            }, Assert.Single(executor.Batches));
        }

        private sealed class PhysicalNames : INamedTableIdResolver
        {
            public NamedTableId Resolve(ITableId tableId) => (NamedTableId)tableId;
        }

        /// <summary>Answers the catalogue look-ups (key, unique constraints, indexes) and records the batches sent.</summary>
        private sealed class Executor : IDatabaseQueryExecutor
        {
            /// <summary>
            /// One array per ExecuteNonQuery call, in call order, holding each query's text in the
            /// order it was sent.
            /// </summary>
            public List<string[]> Batches { get; } = new List<string[]>();

            public IDatabaseDataTable ExecuteTableQuery(string sql, ILogger logger, CancellationToken cancellationToken, params SqlParameter[] parameters)
            {
                // The name is picked from the query text: "PK_Sales" for a primary-key look-up,
                // "UQ_Code" for a unique constraint, and "IX_Obsolete" for anything else.
                var name = sql.Contains("type = 'PK'") ? "PK_Sales" : sql.Contains("type = 'UQ'") ? "UQ_Code" : "IX_Obsolete";
                // The table has no schema, so the service must read the name as the first value of
                // the one row.
                return new DatabaseDataTable(null, new IDataRow[] { new ObmeDor.Core.Relational.DataRow(new object[] { name }) });
            }

            public void ExecuteNonQuery(IReadOnlyList<ISqlQuery> queries, ILogger logger, CancellationToken cancellationToken) =>
                Batches.Add(queries.Select(q => q.GetQuery()).ToArray());

            public IPooledResourceContext<DbConnection> GetConnectionContext() => throw new System.NotSupportedException();
            public void RefreshConnections() => throw new System.NotSupportedException();
            public IEnumerable<IDataRow> GetQueryRows(string sql, ILogger logger, CancellationToken cancellationToken, params SqlParameter[] parameters) => throw new System.NotSupportedException();
            public IEnumerable<IDataRow> GetQueryRowsInTransaction(string sql, ILogger logger, IsolationLevel isolationLevel, CancellationToken cancellationToken) => throw new System.NotSupportedException();
            public bool ExecuteExists(string query, ILogger logger, CancellationToken cancellationToken, params SqlParameter[] parameters) => throw new System.NotSupportedException();
            public long ExecuteNonQuery(ISqlQuery query, ILogger logger, IConnectionEventLogger connectionEventLogger, CancellationToken cancellationToken) => throw new System.NotSupportedException();
            public long ExecuteNonQuery(string query, ILogger logger, IConnectionEventLogger connectionEventLogger, CancellationToken cancellationToken, params SqlParameter[] parameters) => throw new System.NotSupportedException();
            public object ExecuteScalar(ISqlQuery query, ILogger logger, CancellationToken cancellationToken) => throw new System.NotSupportedException();
            public void Dispose() { }
        }
    }
}
