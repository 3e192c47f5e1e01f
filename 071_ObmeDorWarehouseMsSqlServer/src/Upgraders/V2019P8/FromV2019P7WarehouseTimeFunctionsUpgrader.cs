/*
 * Rewrites two existing scalar functions, [Staging].[TimeZoneToTimeZone] and
 * [Staging].[UtcToTimeZone], to use AT TIME ZONE when upgrading from V2019P7. Upgrade reads the
 * server's ProductVersion and runs both scripts only when it is at or above the SqlServer2016
 * threshold; otherwise nothing changes. Each script alters its function only if the function
 * already exists as type 'FN'.
 */
using System;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P8
{
    class FromV2019P7WarehouseTimeFunctionsUpgrader : IWarehouseUpgrader
    {
        private static Version SqlServer2016 => new Version("13.0.1601.5");

        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            var sqlServerVersion = GetSqlServerVersion(executorContext.DatabaseQueryExecutor, logger);

            // System.Version compares component by component, so 14.0.1000.169 passes this test
            // and 12.0.6024.0 does not.
            if (sqlServerVersion >= SqlServer2016)
            {
                executorContext.DatabaseQueryExecutor.ExecuteNonQuery(UpdateTimeZoneToTimeZoneFunction, logger);
                executorContext.DatabaseQueryExecutor.ExecuteNonQuery(UpdateTimeZoneToUtcFunction, logger);
            }
        }

        private static Version GetSqlServerVersion(IDatabaseQueryExecutor queryExecutor, ILogger logger)
        {
            var version = queryExecutor.ExecuteScalar<string>("SELECT SERVERPROPERTY(N'ProductVersion')", logger);
            // System.Version parses the text and throws on null or malformed input, so a failed
            // read stops the upgrade here.
            return new Version(version);
        }

        public Version FromVersion => WarehouseVersion.V2019P7;

        /// <summary>
        /// ALTER FUNCTION must be the first statement in its batch, so it is built as a string and
        /// run with sp_executesql inside the IF. Quotes in the inner text are doubled, as in
        /// ''UTC''.
        /// </summary>
        private const string UpdateTimeZoneToTimeZoneFunction = @"IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'[Staging].[TimeZoneToTimeZone]') AND type = 'FN')
BEGIN
    DECLARE @sql NVARCHAR(MAX);
    SET @sql = N'ALTER FUNCTION [Staging].[TimeZoneToTimeZone](@dt [datetime], @sourceTimeZoneId nvarchar(200), @destinationTimeZoneId nvarchar(200))
    RETURNS [datetime] WITH EXECUTE AS CALLER, SCHEMABINDING
        AS 
        BEGIN
        RETURN @dt AT TIME ZONE @sourceTimeZoneId AT TIME ZONE @destinationTimeZoneId
        END';
    EXEC sp_executesql @sql;
END";
        private const string UpdateTimeZoneToUtcFunction = @"IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'[Staging].[UtcToTimeZone]') AND type = 'FN')
BEGIN
    DECLARE @sql NVARCHAR(MAX);
    SET @sql = N'ALTER FUNCTION [Staging].[UtcToTimeZone](@dt [datetime], @timeZoneId nvarchar(200))
    RETURNS [datetime] WITH EXECUTE AS CALLER, SCHEMABINDING
        AS 
        BEGIN
        RETURN @dt AT TIME ZONE ''UTC'' AT TIME ZONE @timeZoneId
        END';
    EXEC sp_executesql @sql;
END";
    }
}
