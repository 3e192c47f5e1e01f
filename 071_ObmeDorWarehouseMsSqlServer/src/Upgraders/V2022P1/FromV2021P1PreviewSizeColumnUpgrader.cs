#region

using System;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2022P1;

/// <summary>
///   An upgrader from version: 2021.1 to 2022.1:
/// </summary>
public class FromV2021P1PreviewSizeColumnUpgrader : IWarehouseUpgrader
{
    /// <summary>
    /// The COLUMNPROPERTY check makes reruns a no-op. Because the column allows NULL and no WITH
    /// VALUES is given, existing rows get NULL and the default applies only to new inserts.
    /// </summary>
    private static string AddPreviewSizeColumn =>
        @"IF COLUMNPROPERTY(OBJECT_ID('Pelvazo.PreviewTables'), 'PreviewSize', 'ColumnId') IS NULL
    ALTER TABLE [Pelvazo].[PreviewTables] ADD PreviewSize NVARCHAR(MAX) NULL DEFAULT N'0'";

    /// <summary>
    ///   Upgrade the Warehouse from one version to a newer version.
    /// </summary>
    /// <param name="executorContext">The warehouse upgrader context to use for upgrading the warehouse.</param>
    /// <param name="logger">The logger where errors & warnings & debug traces should be logged to.</param>
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        // This assumes Pelvazo.PreviewTables exists. If it does not, the ALTER fails.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(AddPreviewSizeColumn, logger);
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2021P1;
}
