/*
 * Upgrades from V2018P3 by adding a SchemaHistory column to Pelvazo.HistoryTables in one ALTER
 * TABLE statement, which fails if that table is absent.
 */
using System;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2018P4;

public class FromV2018P3AddSchemaHistoryColumnUpgrader : IWarehouseUpgrader
{
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(AddColumnQuery, logger);
    }

    /// <summary>
    /// With no NOT NULL, existing rows get NULL, so the column can be added to a filled table.
    /// </summary>
    private static string AddColumnQuery => @"ALTER TABLE [Pelvazo].[HistoryTables] 
ADD [SchemaHistory] NVARCHAR(4000) COLLATE Latin1_General_100_BIN2";

    public Version FromVersion => WarehouseVersion.V2018P3;
}
