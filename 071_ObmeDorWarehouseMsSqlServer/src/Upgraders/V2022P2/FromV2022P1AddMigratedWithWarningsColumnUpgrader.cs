#region

using System;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2022P2;

/// <summary>
///   An upgrader from version: 2022P1 to 2022P2:
/// </summary>
public class FromV2022P1AddMigratedWithWarningsColumnUpgrader : IWarehouseUpgrader
{
    /// <summary>
    /// The binary collation makes comparisons on this column case- and accent-sensitive. There is
    /// no existence check, so running the step again fails.
    /// </summary>
    private static string AddColumnQuery =>
        @"ALTER TABLE [Pelvazo].[PipelinePublishedStagingTables] 
ADD [StagingMigratedWithWarnings] NVARCHAR(4000) COLLATE Latin1_General_100_BIN2 NULL";

    /// <summary>
    ///   Upgrade the Warehouse from one version to a newer version.
    /// </summary>
    /// <param name="executorContext">The warehouse upgrader context to use for upgrading the warehouse.</param>
    /// <param name="logger">The logger where errors & warnings & debug traces should be logged to.</param>
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        // Existing rows get NULL in this column.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(AddColumnQuery, logger);
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2022P1;
}
