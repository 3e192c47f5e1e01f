#region

using System;
using System.Data.SqlClient;
using Pelvazo.Text;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2025P4;

/// <summary>
///   An upgrader from version V2025P3 to V2025P4
/// </summary>
public class FromV2025P4AddForecastsSchema : IWarehouseUpgrader
{
    /// <summary>
    /// CREATE SCHEMA must be the only statement in its batch, so it is wrapped in EXEC inside the
    /// IF.
    /// </summary>
    private static string CreateSchemaQuery => @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = N'Forecasts')
    EXEC(N'CREATE SCHEMA [Forecasts]')";

    /// <summary>
    /// Any existing owner is reused. The choice among several owners is left to TOP 1 without ORDER
    /// BY.
    /// </summary>
    private static string GetOwnerIdQuery => "SELECT TOP 1 [OwnerId] FROM [Pelvazo].[Schemas]";

    /// <summary>
    ///   Upgrade the Warehouse from one version to a newer version.
    /// </summary>
    /// <param name="executorContext">The warehouse upgrader context to use for upgrading the warehouse.</param>
    /// <param name="logger">The logger where errors & warnings & debug traces should be logged to.</param>
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        // The schema is created even when no owner is found, so it can exist without a row in
        // Schemas.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreateSchemaQuery, logger);

        var ownerId = executorContext.DatabaseQueryExecutor.ExecuteScalar<string>(GetOwnerIdQuery, logger);
        // With no rows in Schemas there is no owner to copy, and the registration is skipped.
        if (ownerId.IsNullOrEmpty())
        {
            return;
        }

        // This has no existence check, so running the step a second time inserts a second
        // Forecasts row.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(
            "INSERT INTO [Pelvazo].[Schemas] values (N'Forecasts', @ownerId)",
            logger,
            parameters: new SqlParameter("ownerId", ownerId));
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2025P3;
}
