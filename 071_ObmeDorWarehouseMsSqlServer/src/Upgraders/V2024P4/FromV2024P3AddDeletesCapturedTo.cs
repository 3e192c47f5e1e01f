#region

using System;
using System.Data.SqlClient;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2024P4;

/// <summary>
///   An upgrader from version V2024P3 to V2024P4
/// </summary>
public class FromV2024P3AddDeletesCapturedTo : IWarehouseUpgrader
{
    /// <summary>
    /// Both the table and the column are checked, so running this step twice is harmless. The
    /// column check uses TABLE_NAME without a schema, so a DataSourceTimestamps table in another
    /// schema also satisfies it.
    /// </summary>
    private static string AddColumn =>
        @"IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Pelvazo].[DataSourceTimestamps]'))
BEGIN
    IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'DataSourceTimestamps' AND COLUMN_NAME = 'DeletesCapturedTo')
    BEGIN
        ALTER TABLE [Pelvazo].[DataSourceTimestamps]
        ADD [DeletesCapturedTo] [nvarchar](4000) NULL
    END
END";

    /// <summary>
    ///   Upgrade the Warehouse from one version to a newer version.
    /// </summary>
    /// <param name="executorContext">The warehouse upgrader context to use for upgrading the warehouse.</param>
    /// <param name="logger">The logger where errors & warnings & debug traces should be logged to.</param>
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        // Rows that already exist get NULL in DeletesCapturedTo.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(AddColumn, logger);
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2024P3;
}
