#region

using System;
using System.Data.SqlClient;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2025P2;

/// <summary>
///   An upgrader from version V2025P1 to V2025P2
/// </summary>
public class FromV2025P1AddStagingIncrementalLoadTables : IWarehouseUpgrader
{
    /// <summary>
    /// The key is PipelineId, DataSourceId and SourceTableId, so each source table has one row per
    /// pipeline and data source. The four schema and table name columns allow NULL, so rows can be
    /// stored before those tables exist.
    /// </summary>
    private static string CreateTableQuery =>
        @"IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Pelvazo].[PublishedStagingIncrementalTables]'))
BEGIN
    CREATE TABLE [Pelvazo].[PublishedStagingIncrementalTables]
    (
        [PipelineId] [nvarchar](36) NOT NULL,
        [DataSourceId] [nvarchar](36) NOT NULL,
        [SourceTableId] [nvarchar](350) NOT NULL,
        [VirtualTableId] [nvarchar](4000) NOT NULL,
        [IncrementalLoadSchema] [nvarchar](4000) NULL,
        [IncrementalLoadTable] [nvarchar](4000) NULL,
        [IncrementalDeletesSchema] [nvarchar](4000) NULL,
        [IncrementalDeletesTable] [nvarchar](4000) NULL,

        PRIMARY KEY([PipelineId], [DataSourceId], [SourceTableId])
    )
END";

    /// <summary>
    ///   Upgrade the Warehouse from one version to a newer version.
    /// </summary>
    /// <param name="executorContext">The warehouse upgrader context to use for upgrading the warehouse.</param>
    /// <param name="logger">The logger where errors & warnings & debug traces should be logged to.</param>
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        // The IF NOT EXISTS guard makes this a no-op on a second run.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreateTableQuery, logger);
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2025P1;
}
