#region

using System;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2023P2;

/// <summary>
///   An upgrader from version: V2023P1 to V2023P2:
/// </summary>
public class FromV2023P1FixMaterializedRangeColumns : IWarehouseUpgrader
{
    /// <summary>
    /// These patterns match data type names left behind in MaterializedTo. Rows with real
    /// timestamps do not match and are kept.
    /// </summary>
    private static string RemoveBadDataQuery =>
        @"UPDATE [Pelvazo].[DataSourceTimestamps]
SET [MaterializedTo] = null
WHERE [MaterializedTo] in ('Boolean', 'Date', 'DateTime', 'Integer', 'Numeric')
OR [MaterializedTo] like 'Binary:%'
OR [MaterializedTo] like 'String:%'";

    /// <summary>
    ///   Upgrade the Warehouse from one version to a newer version.
    /// </summary>
    /// <param name="executorContext">The warehouse upgrader context to use for upgrading the warehouse.</param>
    /// <param name="logger">The logger where errors & warnings & debug traces should be logged to.</param>
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        // Running this again is harmless, because rows already set to NULL no longer match.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(RemoveBadDataQuery, logger);
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2023P1;
}
