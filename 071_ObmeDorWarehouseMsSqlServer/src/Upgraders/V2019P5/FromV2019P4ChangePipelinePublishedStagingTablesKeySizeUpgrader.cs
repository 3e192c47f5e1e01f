/*
 * Changes [SourceTableId] in [Pelvazo].[PipelinePublishedStagingTables] to nvarchar(350) when
 * upgrading from V2019P4, and rebuilds the table's primary key around that change. Upgrade drops
 * the current primary key if the catalog reports one, alters the column, and then adds a new key
 * on PipelineId, DataSourceId and SourceTableId. The order matters: SQL Server refuses to alter a
 * column that a primary key constraint depends on, so the key must be gone first.
 */
using System;
using System.Collections.Generic;
using Serilog;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P5
{
    public class FromV2019P4ChangePipelinePublishedStagingTablesKeySizeUpgrader : IWarehouseUpgrader
    {
        const string TableId = "[Pelvazo].[PipelinePublishedStagingTables]";
        /// <summary>
        /// These three columns form the rebuilt key, joined as
        /// ([PipelineId],[DataSourceId],[SourceTableId]). VirtualTableId is not among them.
        /// </summary>
        private static IEnumerable<string> KeyColumns => new[]
                                                         {
                                                             "[PipelineId]",
                                                             "[DataSourceId]",
                                                             "[SourceTableId]",
                                                         };

        public Version FromVersion => WarehouseVersion.V2019P4;

        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            var queryExecutor = executorContext.DatabaseQueryExecutor;

            DropPrimaryKey(logger, queryExecutor);

            AlterColumnSizes(logger, queryExecutor);

            RecreatePrimaryKey(logger, queryExecutor);
        }

        private static void DropPrimaryKey(ILogger logger, IDatabaseQueryExecutor queryExecutor)
        {
            var pkName = GetPrimaryKeyName(logger, queryExecutor);
            // A null name means no primary key was found, and the drop is skipped.
            if (pkName != null)
            {
                DropPrimaryKey(logger, pkName, queryExecutor);
            }
        }

        private static void AlterColumnSizes(ILogger logger, IDatabaseQueryExecutor queryExecutor)
        {
            // If any stored value is longer than 350 characters, SQL Server rejects this ALTER.
            // The NOT NULL and binary collation are stated again because ALTER COLUMN replaces the
            // column definition.
            var query = $@"ALTER TABLE {TableId}
ALTER COLUMN [SourceTableId] [nvarchar](350) COLLATE Latin1_General_100_BIN2 NOT NULL";

            queryExecutor.ExecuteNonQuery(query, logger);
        }

        private static void RecreatePrimaryKey(ILogger logger, IDatabaseQueryExecutor queryExecutor)
        {
            var query = $"ALTER TABLE {TableId} ADD PRIMARY KEY ({KeyColumns.Join(",")})";
            queryExecutor.ExecuteNonQuery(query, logger);
        }

        private static string GetPrimaryKeyName(ILogger logger, IDatabaseQueryExecutor queryExecutor)
        {
            var query = $@"SELECT [name]
FROM sys.indexes AS i
WHERE i.is_primary_key = 1 AND i.object_id = OBJECT_ID('{TableId}')";
            return queryExecutor.ExecuteScalar<string>(query, logger);
        }

        private static void DropPrimaryKey(ILogger logger, string pkName, IDatabaseQueryExecutor queryExecutor)
        {
            var query = $@"ALTER TABLE {TableId} DROP CONSTRAINT [{pkName.EscapeByDoubling("]")}]";
            queryExecutor.ExecuteNonQuery(query, logger);
        }
    }
}
