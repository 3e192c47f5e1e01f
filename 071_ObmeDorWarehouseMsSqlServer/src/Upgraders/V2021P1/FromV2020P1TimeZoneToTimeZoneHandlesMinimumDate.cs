#region

using System;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2021P1;

/// <summary>
///   An upgrader for upgrading the Warehouse from 2020 P1 to latest.
/// </summary>
public class FromV2020P1TimeZoneToTimeZoneHandlesMinimumDate : IWarehouseUpgrader
{
    /// <summary>
    /// Only an existing scalar function is altered. If the function is missing, nothing is created.
    /// ALTER FUNCTION must be alone in its batch, so it runs through sp_executesql.
    /// </summary>
    private static string UpdateTimeZoneToTimeZoneFunction =>
        @"IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'[Staging].[TimeZoneToTimeZone]') AND type = 'FN')
BEGIN
    DECLARE @sql NVARCHAR(MAX);
    SET @sql = N'ALTER FUNCTION [Staging].[TimeZoneToTimeZone](@dt [datetime], @sourceTimeZoneId nvarchar(200), @destinationTimeZoneId nvarchar(200))
    RETURNS [datetime] WITH EXECUTE AS CALLER, SCHEMABINDING
        AS 
        BEGIN
        RETURN  IIF(@dt <= CONVERT(DATETIME, -53690), @dt, @dt AT TIME ZONE @sourceTimeZoneId AT TIME ZONE @destinationTimeZoneId)
        END';
    EXEC sp_executesql @sql;
END";

    /// <summary>
    /// This follows the same pattern with UTC as the source. Inside the dynamic string the quotes
    /// are doubled, so the function receives 'UTC'.
    /// </summary>
    private static string UpdateTimeZoneToUtcFunction =>
        @"IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'[Staging].[UtcToTimeZone]') AND type = 'FN')
BEGIN
    DECLARE @sql NVARCHAR(MAX);
    SET @sql = N'ALTER FUNCTION [Staging].[UtcToTimeZone](@dt [datetime], @timeZoneId nvarchar(200))
    RETURNS [datetime] WITH EXECUTE AS CALLER, SCHEMABINDING
        AS 
        BEGIN
        RETURN IIF(@dt <= CONVERT(DATETIME, -53690), @dt, @dt AT TIME ZONE ''UTC'' AT TIME ZONE @timeZoneId)
        END';
    EXEC sp_executesql @sql;
END";

    /// <summary>
    /// A server version is compared against this one part by part. For example, 13.0.4001.0 is at
    /// least this version, and 12.0.6024.0 is below it.
    /// </summary>
    private static Version SqlServer2016 => new("13.0.1601.5");

    /// <summary>
    ///   Upgrade the Warehouse from one version to a newer version.
    /// </summary>
    /// <param name="executorContext">The warehouse upgrader context to use for upgrading the warehouse.</param>
    /// <param name="logger">The logger where errors & warnings & debug traces should be logged to.</param>
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        // Time zone conversion functions cannot be created on servers prior to SQL Server 2016, so this step is skipped for them
        if (GetSqlServerVersion(executorContext.DatabaseQueryExecutor, logger) >= SqlServer2016)
        {
            // Both functions are altered only on a server that supports AT TIME ZONE.
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(UpdateTimeZoneToTimeZoneFunction, logger);
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(UpdateTimeZoneToUtcFunction, logger);
        }
    }

    /// <summary>
    /// The ProductVersion string, for example "13.0.1601.5", is parsed by Version. A NULL or
    /// malformed result throws instead of skipping the step.
    /// </summary>
    private static Version GetSqlServerVersion(IDatabaseQueryExecutor queryExecutor, ILogger logger)
    {
        return new Version(
            queryExecutor.ExecuteScalar<string>(
                @"SELECT SERVERPROPERTY(N'ProductVersion')",
                logger));
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2020P1;
}
