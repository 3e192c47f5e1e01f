#region

using System;
using System.Data.SqlClient;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2025P5;

/// <summary>
///   An upgrader from version V2025P4 to V2025P5
/// </summary>
public class FromV2025P4AddPublishedForecastsTables : IWarehouseUpgrader
{
    /// <summary>
    /// The guard makes this step safe to rerun. The key on PipelineId and StepId allows one TableId
    /// per pipeline step.
    /// </summary>
    private static string CreatePublishedForecastsTablesQuery =>
        @"IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Pelvazo].[PublishedForecastsTables]'))
BEGIN
    CREATE TABLE [Pelvazo].[PublishedForecastsTables]
    (
        [PipelineId]        [nvarchar](36)  NOT NULL,
        [StepId]            [nvarchar](36)  NOT NULL,
        [TableId]           [nvarchar](150) NOT NULL,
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
        // A later step drops this table and creates it again under another name. Anything that
        // depends on this name only sees it between those two versions.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreatePublishedForecastsTablesQuery, logger);
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2025P4;
}
