#region

using System;
using System.Data.SqlClient;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2024P3;

/// <summary>
///   An upgrader from version V2024P2 to V2024P3
/// </summary>
public class FromV2024P2IncreaseSerializedRestSummarySize : IWarehouseUpgrader
{
    /// <summary>
    /// Only a column still at 450 characters is widened. Once it is nvarchar(max), the check fails
    /// and later runs do nothing.
    /// </summary>
    private static string AlterColumn =>
        @"IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Pelvazo].[PublishedRestTables]'))
BEGIN
    IF EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'PublishedRestTables' AND COLUMN_NAME = 'SerializedSummary' AND CHARACTER_MAXIMUM_LENGTH = 450)
    BEGIN
        ALTER TABLE [Pelvazo].[PublishedRestTables]
        ALTER COLUMN [SerializedSummary] [nvarchar](max) NOT NULL
    END
END";

    /// <summary>
    ///   Upgrade the Warehouse from one version to a newer version.
    /// </summary>
    /// <param name="executorContext">The warehouse upgrader context to use for upgrading the warehouse.</param>
    /// <param name="logger">The logger where errors & warnings & debug traces should be logged to.</param>
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        // Widening keeps NOT NULL, so the existing values remain valid.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(AlterColumn, logger);
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2024P2;
}
