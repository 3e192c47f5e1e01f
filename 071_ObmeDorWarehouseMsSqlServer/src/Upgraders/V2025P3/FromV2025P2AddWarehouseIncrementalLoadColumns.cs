#region

using System;
using System.Data.SqlClient;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2025P3;

/// <summary>
///   An upgrader from version V2025P2 to V2025P3
/// </summary>
public class FromV2025P2AddWarehouseIncrementalLoadColumns : IWarehouseUpgrader
{
    /// <summary>
    /// Nothing happens if the table is missing. The columns are not checked first, so rerunning the
    /// step fails on the duplicate columns.
    /// </summary>
    private static string AddColumns =>
        @"IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Pelvazo].[PublishedWarehouseIncrementalTables]'))
BEGIN
  ALTER TABLE [Pelvazo].[PublishedWarehouseIncrementalTables] 
  ADD [IncrementalKeysSchema] NVARCHAR(4000) NULL,
    [IncrementalKeysTable] NVARCHAR(4000) NULL;
END";

    /// <summary>
    ///   Upgrade the Warehouse from one version to a newer version.
    /// </summary>
    /// <param name="executorContext">The warehouse upgrader context to use for upgrading the warehouse.</param>
    /// <param name="logger">The logger where errors & warnings & debug traces should be logged to.</param>
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        // This depends on the previous step having created PublishedWarehouseIncrementalTables.
        // Without that table the ALTER is skipped and nothing is changed.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(AddColumns, logger);
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2025P2;
}
