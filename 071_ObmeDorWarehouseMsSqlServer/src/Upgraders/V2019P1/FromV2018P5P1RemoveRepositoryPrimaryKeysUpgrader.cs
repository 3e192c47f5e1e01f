/*
 * Removes the primary key constraint, where one exists, from each of eight fixed repository tables
 * when upgrading from V2018P5P1. For each table yielded by RepositoryTables, Upgrade first reads
 * the key's name from sys.indexes and then drops the constraint by that name. A null name skips
 * that table. Each lookup and each drop is a separate statement.
 */
using System;
using System.Collections.Generic;
using Serilog;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P1
{
    public class FromV2018P5P1RemoveRepositoryPrimaryKeysUpgrader : IWarehouseUpgrader
    {
        public Version FromVersion => WarehouseVersion.V2018P5P1;

        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            var queryExecutor = executorContext.DatabaseQueryExecutor;

            foreach (string tableId in RepositoryTables)
            {
                var pk = GetPrimaryKeyName(logger, tableId, queryExecutor);
                if (pk != null)
                {
                    DropPrimaryKey(logger, tableId, pk, queryExecutor);
                }
            }
        }

        private static string GetPrimaryKeyName(ILogger logger, string tableId, IDatabaseQueryExecutor queryExecutor)
        {
            var query = $@"SELECT [name] FROM sys.indexes AS i
WHERE i.is_primary_key = 1 and i.object_id = OBJECT_ID('{tableId}')";

            return queryExecutor.ExecuteScalar<string>(query, logger);
        }

        private static void DropPrimaryKey(ILogger logger, string tableId, string pkName, IDatabaseQueryExecutor queryExecutor)
        {
            // The constraint name comes from the catalog and is bracket-quoted with any ] doubled,
            // so a name like a]b becomes [a]]b]. The table id is inserted as written because the
            // list already holds it in brackets.
            var query = $@"ALTER TABLE {tableId} DROP CONSTRAINT [{pkName.EscapeByDoubling("]")}]";
            queryExecutor.ExecuteNonQuery(query, logger);
        }

        private static IEnumerable<string> RepositoryTables
        {
            get
            {
                yield return "[Pelvazo].[PipelinePublishedStagingTables]";
                yield return "[Pelvazo].[PipelinePublishedWarehouseTables]";
                yield return "[Pelvazo].[HistoryTables]";
                yield return "[Pelvazo].[PublishedRoles]";
                yield return "[Pelvazo].[DataSourceTimestamps]";
                yield return "[Pelvazo].[WarehouseTableMigrationHistory]";
                yield return "[Pelvazo].[PreviewTables]";
                yield return "[Pelvazo].[WarehouseTimestamps]";
            }
        }
    }
}
