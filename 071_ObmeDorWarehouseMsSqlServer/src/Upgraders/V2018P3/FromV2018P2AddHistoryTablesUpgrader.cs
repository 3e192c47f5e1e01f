using System;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2018P3;

public class FromV2018P2AddHistoryTablesUpgrader : IWarehouseUpgrader
{
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreateHistoryTablesTableQuery, logger);
    }

    /// <summary>
    /// The Pelvazo schema must already exist. Identifier columns are NOT NULL, while time and
    /// settings columns may be NULL. BIN2 makes comparisons case- and accent-sensitive.
    /// </summary>
    private static string CreateHistoryTablesTableQuery => @"CREATE TABLE [Pelvazo].[HistoryTables] (
    [PipelineId]        NVARCHAR(36)    COLLATE Latin1_General_100_BIN2 NOT NULL,
    [StepId]            NVARCHAR(36)    COLLATE Latin1_General_100_BIN2 NOT NULL,
    [Schema]            NVARCHAR(200)   COLLATE Latin1_General_100_BIN2 NOT NULL,
    [Table]             NVARCHAR(200)   COLLATE Latin1_General_100_BIN2 NOT NULL,
    [ModifiedTime]      NVARCHAR(4000)  COLLATE Latin1_General_100_BIN2,
    [CreatedTime]       NVARCHAR(4000)  COLLATE Latin1_General_100_BIN2,
    [LoaderSettings]    NVARCHAR(MAX)   COLLATE Latin1_General_100_BIN2,
    [FullLoadReason]    NVARCHAR(4000)  COLLATE Latin1_General_100_BIN2
)";

    public Version FromVersion => WarehouseVersion.V2018P2;
}
