/*
 * Restores primary keys on eight repository tables when upgrading from V2019P3, then flags the
 * warehouse for a forced structure update. Upgrade first deletes staging rows that have an empty
 * VirtualTableId. Then, for each table in RepositoryTableKeys, it deletes rows whose key values
 * are shared with another row and adds a primary key over those columns. The delete has to come
 * before each ALTER TABLE, because adding the key fails while duplicate key values remain. The
 * property update runs last, after every key has been added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P4
{
    public class FromV2019P3SetRepositoryPrimaryKeysUpgrader : IWarehouseUpgrader
    {
        public Version FromVersion => WarehouseVersion.V2019P3;

        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            var queryExecutor = executorContext.DatabaseQueryExecutor;

            // VirtualTableId is one of the staging table's key columns, and rows where it is empty
            // are removed before the key pass.
            var cleanupQuery = "DELETE FROM [Pelvazo].[PipelinePublishedStagingTables] WHERE [VirtualTableId] = ''";
            queryExecutor.ExecuteNonQuery(cleanupQuery, logger);

            // Each dictionary entry is split into a table id and its bracketed key column names.
            // Tables are handled one at a time, each with its own delete and ALTER.
            foreach (var (tableId, keys) in RepositoryTableKeys.Select(k => (tableId: k.Key, keys: k.Value)))
            {
                DeleteRowsWithDuplicates(tableId, keys, queryExecutor, logger);

                // Key columns are comma-joined, for example ([Schema],[Table]). No constraint name
                // is given, so SQL Server generates one.
                string query = $"ALTER TABLE {tableId} ADD PRIMARY KEY ({keys.Join(",")})";
                queryExecutor.ExecuteNonQuery(query, logger);
            }

            MarkWarehouseToForcePublish(logger, queryExecutor);
        }

        static void DeleteRowsWithDuplicates(string tableId, string[] keys, IDatabaseQueryExecutor queryExecutor, ILogger logger)
        {
            // COUNT(*) OVER the partition tags each row with how many rows share its key values.
            // Every row in a group with Count > 1 is deleted, so a key held by three rows loses
            // all three rather than keeping one. Deleting through the CTE removes the rows from
            // the underlying table.
            var query = $@"WITH CTE AS
(
    SELECT *, COUNT(*) OVER (PARTITION BY {keys.Join(",")}) AS Count
    FROM {tableId}
)
DELETE FROM CTE WHERE Count > 1";

            queryExecutor.ExecuteNonQuery(query, logger);
        }

        private static void MarkWarehouseToForcePublish(ILogger logger, IDatabaseQueryExecutor queryExecutor)
        {
            // Both statements run in one batch. The old ForceStructureUpdate row is removed, then
            // a single 'true' row is inserted.
            var query = @"DELETE FROM [Pelvazo].[Properties] WHERE PropertyName = 'ForceStructureUpdate'
INSERT INTO [Pelvazo].[Properties] ([PropertyName], [PropertyValue]) VALUES ('ForceStructureUpdate', 'true')";

            queryExecutor.ExecuteNonQuery(query, logger);
        }

        private static IReadOnlyDictionary<string, string[]> RepositoryTableKeys
        {
            get
            {
                var tables = new Dictionary<string, string[]>();

                // Each entry maps a bracketed table name to its bracketed key columns, and both
                // are placed into SQL as-is.
                tables["[Pelvazo].[PipelinePublishedStagingTables]"] = new[]
                                                                   {
                                                                       "[PipelineId]",
                                                                       "[DataSourceId]",
                                                                       "[SourceTableId]",
                                                                       "[VirtualTableId]",
                                                                   };

                tables["[Pelvazo].[PipelinePublishedWarehouseTables]"] = new[]
                                                                     {
                                                                         "[PipelineId]",
                                                                     };

                tables["[Pelvazo].[HistoryTables]"] = new[]
                                                  {
                                                      "[PipelineId]",
                                                  };

                tables["[Pelvazo].[PublishedRoles]"] = new[]
                                                   {
                                                       "[RoleId]",
                                                   };

                tables["[Pelvazo].[DataSourceTimestamps]"] = new[]
                                                         {
                                                             "[Schema]",
                                                             "[Table]",
                                                         };

                tables["[Pelvazo].[WarehouseTableMigrationHistory]"] = new[]
                                                                   {
                                                                       "[Schema]",
                                                                       "[Table]",
                                                                   };

                tables["[Pelvazo].[PreviewTables]"] = new[]
                                                  {
                                                      "[Schema]",
                                                      "[Table]",
                                                  };

                tables["[Pelvazo].[WarehouseTimestamps]"] = new[]
                                                        {
                                                            "[Schema]",
                                                            "[Table]",
                                                        };

                return tables;
            }
        }
    }
}
