/*
 * Adds a VirtualTableId column to [Pelvazo].[PipelinePublishedStagingTables] when upgrading from
 * V2019P2. It first checks sys.columns, so a table that already has the column is left unchanged.
 */
using System;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P3
{
    public class FromV2019P2AddVirtualTableIdColumnUpgrader : IWarehouseUpgrader
    {
        public Version FromVersion => WarehouseVersion.V2019P2;

        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            var exists = executorContext.DatabaseQueryExecutor.ExecuteExists(ColumnExistsQuery, logger);
            if (exists)
                return;

            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(AddColumnQuery, logger);
        }

        private static string ColumnExistsQuery
        {
            get
            {
                return @"SELECT [name] FROM sys.columns 
WHERE object_id = OBJECT_ID(N'[Pelvazo].[PipelinePublishedStagingTables]')
AND [name] = N'VirtualTableId'";
            }
        }

        private static string AddColumnQuery
        {
            get
            {
                // The column is NOT NULL, so existing rows need a value, and DEFAULT('') gives
                // them an empty string. The binary collation makes comparisons on it exact.
                return @"ALTER TABLE [Pelvazo].[PipelinePublishedStagingTables] 
ADD [VirtualTableId] NVARCHAR(4000) COLLATE Latin1_General_100_BIN2 NOT NULL DEFAULT('')";
            }
        }
    }
}
