#region

using System;
using System.Data.SqlClient;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2026P1;

/// <summary>
///   An upgrader from version V2025P5 to V2026P1
/// </summary>
public class FromV2025P5RenamePublishedForecastsTables : IWarehouseUpgrader
{
    /// <summary>
    /// The drop runs only if the table exists, so rerunning this step does nothing. Rows in the
    /// table are discarded, not carried over to the new table.
    /// </summary>
    private static string DropIncorrectlyNamedTableQuery =>
        @"IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Pelvazo].[PublishedForecastsTables]'))
    DROP TABLE [Pelvazo].[PublishedForecastsTables]";

    /// <summary>
    /// The column layout matches the dropped table. Only the table name differs.
    /// </summary>
    private static string CreatePublishedForecastingTablesQuery =>
        @"IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Pelvazo].[PublishedForecastingTables]'))
BEGIN
    CREATE TABLE [Pelvazo].[PublishedForecastingTables]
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
        // Dropping before creating means a partly upgraded database ends up with only the new
        // table.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(DropIncorrectlyNamedTableQuery, logger);
        // This is guarded by IF NOT EXISTS, so an existing table is left untouched and is not
        // checked against this layout.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreatePublishedForecastingTablesQuery, logger);
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2025P5;
}
