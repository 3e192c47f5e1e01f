#region

using System;
using System.Data.SqlClient;
using Pelvazo.Text;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2024P1;

/// <summary>
///   An upgrader from version V2023P2 to V2024P1
/// </summary>
public class FromV2023P2AddRestSchemaUpgrader : IWarehouseUpgrader
{
    /// <summary>
    /// CREATE SCHEMA has to run alone in its batch, so it is executed through EXEC.
    /// </summary>
    private static string CreateSchemaQuery => @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = N'Rest')
EXEC(N'CREATE SCHEMA [Rest]')";

    /// <summary>
    /// The Rest schema reuses the owner of whatever row TOP 1 returns.
    /// </summary>
    private static string GetOwnerIdQuery => "SELECT TOP 1 [OwnerId] FROM [Pelvazo].[Schemas]";

    /// <summary>
    ///   Upgrade the Warehouse from one version to a newer version.
    /// </summary>
    /// <param name="executorContext">The warehouse upgrader context to use for upgrading the warehouse.</param>
    /// <param name="logger">The logger where errors & warnings & debug traces should be logged to.</param>
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        // The schema is created whether or not an owner exists.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreateSchemaQuery, logger);

        var ownerId = executorContext.DatabaseQueryExecutor.ExecuteScalar<string>(GetOwnerIdQuery, logger);
        // With an empty Schemas table there is no owner, and Rest is not registered.
        if (ownerId.IsNullOrEmpty())
        {
            return;
        }

        // This is not guarded, so a rerun adds a duplicate Rest row.
        executorContext.DatabaseQueryExecutor.ExecuteNonQuery(
            "INSERT INTO [Pelvazo].[Schemas] values (N'Rest', @ownerId)",
            logger,
            parameters: new SqlParameter("ownerId", ownerId));
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2023P2;
}
