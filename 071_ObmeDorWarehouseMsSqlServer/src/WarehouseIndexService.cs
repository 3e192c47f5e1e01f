/*
 * Creates, drops and reads back nonclustered indexes on a SQL Server warehouse table, building the
 * DDL from escaped names. ModellerCoreSwitch.ColumnarIndexOption decides how an index is written:
 * when it is off only IsUnique counts, and when it is on IndexType chooses between unique and
 * columnstore. GetIndexes reads the catalog views and turns each index's rows into an
 * MsSqlServerWarehouseIndex, with its columns in key order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class WarehouseIndexService : IWarehouseIndexService
    {
        private readonly IDatabaseQueryExecutor _queryExecutor;
        private readonly IQuerySqlGenerator _sqlGenerator;

        public WarehouseIndexService(IDatabaseQueryExecutor queryExecutor, IQuerySqlGenerator sqlGenerator)
        {
            _queryExecutor = queryExecutor;
            _sqlGenerator = sqlGenerator;
        }

        public void CreateIndex(ITableId table, MsSqlServerWarehouseIndex index, ILogger logger, CancellationToken cancellationToken)
        {
            var indexName = _sqlGenerator.GenerateSql(index.Name);
            var tableName = _sqlGenerator.GenerateSql(table);
            var columns = string.Join(", ", index.Columns.Select(_sqlGenerator.GenerateSql));

            // MS SQL Server does not create columnstore nonclustered indexes if the table contains any column defined as text, ntext, image, varchar(max), nvarchar(max), or varbinary(max).
            // see: https://msdn.microsoft.com/en-us/library/dn934994.aspx (25/07/17)
            var uniqueIndexString = GetIndexUniqueness(index);
            var columnStoreString = GetColumnStore(index);
            // Example: a unique index on columns a and b with the switch off gives CREATE UNIQUE
            // NONCLUSTERED INDEX name ON table (a, b), while a columnstore index with the switch
            // on gives CREATE NONCLUSTERED COLUMNSTORE INDEX.
            var query = "CREATE " + uniqueIndexString + "NONCLUSTERED " + columnStoreString + "INDEX " + indexName + " ON " + tableName + " (" + columns + ")";

            _queryExecutor.ExecuteNonQuery(query, logger, null, cancellationToken);
        }

        /// <summary>
        /// With the switch on, only IndexType Unique gives UNIQUE, so a ColumnStore or Default
        /// index is not made unique even when IsUnique is set.
        /// </summary>
        private static string GetIndexUniqueness(MsSqlServerWarehouseIndex index)
        {
            if (!ModellerCoreSwitch.ColumnarIndexOption.Enabled)
            {
                return index.IsUnique
                    ? "UNIQUE "
                    : "";
            }
            else
            {
                return index.IndexType == PipelineIndexType.Unique
                    ? "UNIQUE "
                    : "";
            }
        }

        private static string GetColumnStore(MsSqlServerWarehouseIndex index)
        {
            return (ModellerCoreSwitch.ColumnarIndexOption.Enabled && index.IndexType == PipelineIndexType.ColumnStore)
                ? "COLUMNSTORE "
                : "";
        }

        public void DropIndex(ITableId table, MsSqlServerWarehouseIndex index, ILogger logger, CancellationToken cancellationToken)
        {
            var indexName = _sqlGenerator.GenerateSql(index.Name);
            var tableName = _sqlGenerator.GenerateSql(table);
            var query = "DROP INDEX " + indexName + " ON " + tableName;

            _queryExecutor.ExecuteNonQuery(query, logger, null, cancellationToken);
        }

        public IReadOnlyList<MsSqlServerWarehouseIndex> GetIndexes(ITableId table, ILogger logger, CancellationToken cancellationToken)
        {
            // OBJECT_ID receives the table name in the generator's escaped form, passed as a
            // parameter rather than written into the query text.
            var tableNameParameter = new SqlParameter("tableName", SqlDbType.NVarChar)
            {
                Value = _sqlGenerator.GenerateSql(table)
            };
            // Type 2 is a nonclustered rowstore index and 6 a nonclustered columnstore index.
            // Primary keys are excluded, and the left join yields one row per index column,
            // ordered by key position.
            var query = @"SELECT
[i].[name] AS IndexName,
[i].[is_unique] AS IsUnique,
INDEXPROPERTY([i].[object_id], [i].[name], 'IsColumnstore') as IsColumnStore,
COL_NAME([ic].[object_id], [ic].[column_id]) AS ColumnName
FROM sys.indexes [i]
LEFT OUTER JOIN sys.index_columns [ic] on [i].[object_id] = [ic].[object_id] and [i].[index_id] = [ic].[index_id]
WHERE ([i].[type] = 2 OR [i].[type] = 6)
AND [i].[object_id] = OBJECT_ID(@" + tableNameParameter.ParameterName + @")
AND [i].[is_primary_key] = 0
ORDER BY [ic].[key_ordinal]";

            var results = _queryExecutor.ExecuteTableQuery(query, logger, cancellationToken, tableNameParameter);

            var indexNameOrdinal = results.Schema.Ordinal("IndexName");
            var columnNameOrdinal = results.Schema.Ordinal("ColumnName");
            var isUniqueOrdinal = results.Schema.Ordinal("IsUnique");
            var isColumnStoreOrdinal = results.Schema.Ordinal("IsColumnStore");

            var rows = results.Rows.ToArray();
            // ToLookup keeps rows in source order within each group, so each index's columns stay
            // in key_ordinal order.
            var lookups = rows.ToLookup(r => (string)r[indexNameOrdinal]);

            var indexes = lookups.Select(l =>
            {
                var unique = (bool)l.First()[isUniqueOrdinal];
                var columns = l.Select(c => (string)c[columnNameOrdinal]).ToArray();

                var indexType = PipelineIndexType.Default;

                // INDEXPROPERTY returns an int, so the value is unboxed as int. Columnstore is
                // checked first, so a columnstore index is reported as ColumnStore even if it is
                // unique; other unique indexes map to Unique and the rest stay Default.
                if ((int)l.First()[isColumnStoreOrdinal] == 1)
                {
                    indexType = PipelineIndexType.ColumnStore;
                }
                else if (unique)
                {
                    indexType = PipelineIndexType.Unique;
                }

                return new MsSqlServerWarehouseIndex(
                    l.Key, unique
                    , columns, indexType);
            });

            // ToArray evaluates the deferred Select once, so the caller gets a fixed list.
            return indexes.ToArray();
        }
    }
}
