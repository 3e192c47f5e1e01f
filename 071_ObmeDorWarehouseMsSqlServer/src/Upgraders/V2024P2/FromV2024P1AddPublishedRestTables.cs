#region

using System;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2024P2;

/// <summary>
///   An upgrader from version V2024P1 to V2024P2
/// </summary>
public class FromV2024P1AddPublishedRestTables : IWarehouseUpgrader
{
    /// <summary>
    /// SerializedSummary is created at 450 characters. A later step widens it to nvarchar(max) only
    /// when it finds exactly this length.
    /// </summary>
    private static string CreatePublishedRestTablesQuery =>
        @"IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Pelvazo].[PublishedRestTables]'))
BEGIN
    CREATE TABLE [Pelvazo].[PublishedRestTables]
    (
        [PipelineId]        [nvarchar](36)  NOT NULL,
        [StepId]            [nvarchar](36)  NOT NULL,
        [TableId]           [nvarchar](150) NOT NULL,
        [SerializedSummary] [nvarchar](450) NOT NULL,
		PRIMARY KEY ([PipelineId],[StepId])
    )
END";

    /// <summary>
    ///   Upgrade the Warehouse from one version to a newer version.
    /// </summary>
    /// <param name="executorContext">The warehouse upgrader context to use for upgrading the warehouse.</param>
    /// <param name="logger">The logger where errors & warnings & debug traces should be logged to.</param>
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        // The IF NOT EXISTS guard makes reruns a no-op.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreatePublishedRestTablesQuery, logger);
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2024P1;
}
