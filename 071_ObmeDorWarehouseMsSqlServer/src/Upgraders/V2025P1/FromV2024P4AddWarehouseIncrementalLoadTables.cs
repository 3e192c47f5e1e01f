#region

using System;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2025P1;

/// <summary>
///   An upgrader from version V2024P4 to V2025P1
/// </summary>
public class FromV2024P4AddWarehouseIncrementalLoadTables : IWarehouseUpgrader
{
    /// <summary>
    /// PipelineId alone is the key, so each pipeline has one row. All name columns allow NULL.
    /// </summary>
    private static string CreateTableQuery =>
        @"IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Pelvazo].[PublishedWarehouseIncrementalTables]'))
BEGIN
    CREATE TABLE [Pelvazo].[PublishedWarehouseIncrementalTables]
    (
        [PipelineId] [nvarchar](36) NOT NULL PRIMARY KEY,
        [IncrementalLoadSchema] [nvarchar](4000) NULL,
        [IncrementalLoadTable] [nvarchar](4000) NULL,
        [DuplicatesSchema] [nvarchar](4000) NULL,
        [DuplicatesTable] [nvarchar](4000) NULL
    )
END";

    /// <summary>
    ///   Upgrade the Warehouse from one version to a newer version.
    /// </summary>
    /// <param name="executorContext">The warehouse upgrader context to use for upgrading the warehouse.</param>
    /// <param name="logger">The logger where errors & warnings & debug traces should be logged to.</param>
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        // An existing table is kept unchanged, even if its columns differ from this layout.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreateTableQuery, logger);
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2024P4;
}
