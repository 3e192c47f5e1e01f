/*
 * Reads all matching index names in one query and collects them into a list first. Each one is
 * then renamed with its own sp_rename call, so the catalog is only changed after the whole result
 * has been read.
 */
using System;
using System.Collections.Generic;
using Serilog;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P1
{
    /// <summary>
    /// Upgrades a warehouse at V2018P5P1 by renaming every nonclustered index whose name starts
    /// with IX_ to start with Pelvazo_ instead.
    /// </summary>
    public class FromV2018P5P1RenameIndexPrefixUpgrader : IWarehouseUpgrader
    {
        public Version FromVersion => WarehouseVersion.V2018P5P1;

        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            var indexes = GetIndexes(executorContext, logger);
            foreach (var index in indexes)
            {
                Rename(executorContext.DatabaseQueryExecutor, index, logger);
            }
        }

        private static IReadOnlyList<(NamedTableId TableId, string IndexName)> GetIndexes(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            // In sys.indexes, type = 2 selects nonclustered indexes. Rows come from every schema
            // and table in the database, not only the Pelvazo schema.
            var query = @"SELECT
    OBJECT_SCHEMA_NAME(i.object_id) AS [TableSchema],
    OBJECT_NAME(i.object_id) AS [TableName],
    i.name AS [IndexName]
FROM sys.indexes i
WHERE [type] = 2 AND i.name LIKE 'IX_%'";
            var dataTable = executorContext.DatabaseQueryExecutor.ExecuteTableQuery(query, logger);

            // Column positions are looked up once by their aliases, so each row is read by
            // ordinal.
            int schemaOrdinal = dataTable.Schema.Ordinal("TableSchema");
            int tableOrdinal = dataTable.Schema.Ordinal("TableName");
            int indexOrdinal = dataTable.Schema.Ordinal("IndexName");

            var indexes = new List<(NamedTableId TableId, string IndexName)>();
            foreach (IDataRow row in dataTable.Rows)
            {
                string schema = (string)row.Values[schemaOrdinal];
                string table = (string)row.Values[tableOrdinal];
                var tableId = new NamedTableId(schema, table);
                string indexName = (string)row.Values[indexOrdinal];
                // Rows with an empty index name are skipped, so only named entries reach Rename.
                if (indexName.IsNotEmpty())
                {
                    indexes.Add((tableId, indexName));
                }
            }

            return indexes;
        }

        private static void Rename(IDatabaseQueryExecutor databaseQueryExecutor, (NamedTableId TableId, string IndexName) index, ILogger logger)
        {
            // Schema, table and index are each bracketed with any ] doubled, giving for example
            // [dbo].[Orders].[IX_Orders_Date], the qualified form sp_rename takes to find an
            // index.
            var fullName = $"[{index.TableId.Schema.EscapeByDoubling("]")}].[{index.TableId.Table.EscapeByDoubling("]")}].[{index.IndexName.EscapeByDoubling("]")}]";

            // Drops the first three characters, so "IX_Orders_Date" becomes "Pelvazo_Orders_Date".
            var newName = $"Pelvazo_{index.IndexName.Substring(3)}";
            // Both names are passed as N'...' literals with single quotes doubled. The new name
            // stays unbracketed because sp_rename takes it as a bare name, and N'INDEX' sets the
            // object type being renamed.
            var rename = $"EXEC sp_rename N{fullName.WrapWithEscapingByDoubling("'")}, N{newName.WrapWithEscapingByDoubling("'")}, N'INDEX'";
            databaseQueryExecutor.ExecuteNonQuery(rename, logger);
        }
    }
}
