/*
 * Checks how the warehouse index service turns catalogue rows into index definitions. The
 * Catalogue fake answers any table query with the same fixed rows, one per index column, holding
 * the index name, uniqueness, a columnstore flag and the column name. The service has to gather
 * the rows per index name, keep the order of indexes and of columns as the rows give them, and
 * give each index a type.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Pooling;
using Serilog;
using Xunit;

namespace ObmeDor.Warehouse.MsSqlServer.Tests
{
    public class WarehouseIndexServiceTests
    {
        /// <summary>
        /// The catalogue's rows (one per index column) become one index each, columns in key order; a columnstore
        /// index is ColumnStore even when unique, a unique one Unique, the rest Default.
        /// </summary>
        [Fact]
        public void Indexes_read_from_the_catalogue_get_their_type_columnstore_first()
        {
            // "IX_Code" spans two rows and so becomes one index with two columns. "IX_Amount" is
            // unique but has a columnstore flag of 1, which must win. "IX_Date" is neither unique
            // nor columnstore.
            var rows = new[]
            {
                Row("IX_Code", true, 0, "Code"), Row("IX_Code", true, 0, "Region"),
                Row("IX_Amount", true, 1, "Amount"),
                Row("IX_Date", false, 0, "Date"),
            };
            var sql = new MsSqlServerWarehouseQuerySqlGenerator(new MsSqlServerIdentifierSqlGenerator(), new PhysicalNames(), new MsSqlServerQueryDataTypeNameGenerator());
            var service = new WarehouseIndexService(new Catalogue(rows), sql);

            var indexes = service.GetIndexes(new NamedTableId("Warehouse", "Sales"), Log.Logger, CancellationToken.None);

            // The indexes are expected in the order their names first appear in the rows.
            Assert.Equal(new[] { ("IX_Code", PipelineIndexType.Unique), ("IX_Amount", PipelineIndexType.ColumnStore), ("IX_Date", PipelineIndexType.Default) },
                indexes.Select(i => (i.Name, i.IndexType)));
            Assert.Equal(new[] { "Code", "Region" }, indexes[0].Columns);
        }

        /// <summary>
        /// Values are positional and match the Catalogue schema: name, unique, columnstore as an
        /// int, and column name.
        /// </summary>
        private static IDataRow Row(string name, bool unique, int columnStore, string column) =>
            new ObmeDor.Core.Relational.DataRow(new object[] { name, unique, columnStore, column });

        private sealed class PhysicalNames : INamedTableIdResolver
        {
            public NamedTableId Resolve(ITableId tableId) => (NamedTableId)tableId;
        }

        private sealed class Catalogue : IDatabaseQueryExecutor
        {
            private readonly IDataRow[] _rows;

            public Catalogue(IDataRow[] rows) => _rows = rows;

            /// <summary>
            /// The query text and parameters are ignored, so every table query gets these rows.
            /// IsColumnStore is an integer column, so the service reads 0 or 1 rather than a
            /// boolean.
            /// </summary>
            public IDatabaseDataTable ExecuteTableQuery(string sql, ILogger logger, CancellationToken cancellationToken, params SqlParameter[] parameters) =>
                new DatabaseDataTable(new DataTableSchema(new[]
                {
                    new DataRowColumn("IndexName", new SqlStringDataType(128)), new DataRowColumn("IsUnique", new SqlBooleanDataType()),
                    new DataRowColumn("IsColumnStore", new SqlIntegerDataType()), new DataRowColumn("ColumnName", new SqlStringDataType(128)),
                }), _rows);

            public void ExecuteNonQuery(IReadOnlyList<ISqlQuery> queries, ILogger logger, CancellationToken cancellationToken) => throw new System.NotSupportedException();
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
