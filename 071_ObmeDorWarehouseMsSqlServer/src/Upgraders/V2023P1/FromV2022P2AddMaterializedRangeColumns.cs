#region

using System;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2023P1;

/// <summary>
///   An upgrader from version: V2022P2 to V2023P1:
/// </summary>
public class FromV2022P2AddMaterializedRangeColumns : IWarehouseUpgrader
{
    /// <summary>
    /// The columns are renamed in place, so their old contents come across under the new names.
    /// That is why both are cleared afterwards.
    /// </summary>
    private static string RenameColumnsQuery =>
        @"EXEC sp_rename '[Pelvazo].[DataSourceTimestamps].[Timestamp]', 'MaterializedFrom', 'COLUMN';
EXEC sp_rename '[Pelvazo].[DataSourceTimestamps].[DataType]', 'MaterializedTo', 'COLUMN'";

    /// <summary>
    /// Old timestamp values do not belong in MaterializedFrom, so the column is reset to NULL for
    /// every row.
    /// </summary>
    private static string ClearMaterializedFromQuery =>
        @"UPDATE [Pelvazo].[DataSourceTimestamps]
SET [Pelvazo].[DataSourceTimestamps].[MaterializedFrom] = null";

    /// <summary>
    /// The old data type text would otherwise stay in MaterializedTo.
    /// </summary>
    private static string ClearMaterializedToQuery =>
        @"UPDATE [Pelvazo].[DataSourceTimestamps]
SET [Pelvazo].[DataSourceTimestamps].[MaterializedTo] = null";

    /// <summary>
    /// Only rows whose Table matches a StagingTableName get a value. The others stay NULL.
    /// </summary>
    private static string PopulateMaterializedToQuery =>
        @"UPDATE [Pelvazo].[DataSourceTimestamps]
SET [MaterializedTo] = StagingTables.StagingLastMigrationTime
FROM [Pelvazo].PipelinePublishedStagingTables AS StagingTables
WHERE [Pelvazo].[DataSourceTimestamps].[Table] = StagingTables.[StagingTableName]";

    /// <summary>
    ///   Upgrade the Warehouse from one version to a newer version.
    /// </summary>
    /// <param name="executorContext">The warehouse upgrader context to use for upgrading the warehouse.</param>
    /// <param name="logger">The logger where errors & warnings & debug traces should be logged to.</param>
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        // The rename must come first, because every later query refers to the new column names.
        // This step is not guarded, so running it a second time fails.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(RenameColumnsQuery, logger);
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(ClearMaterializedFromQuery, logger);
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(ClearMaterializedToQuery, logger);
        // This must run after the clears, or it would be wiped out.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(PopulateMaterializedToQuery, logger);
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2022P2;
}
