/*
 * Runs two embedded scripts, UpdateTimeZoneToTimeZoneFunction.sql and then
 * UpdateUtcToTimeZoneFunction.sql, but only when the server reports a version of at least
 * 13.0.1601.5. Older servers are left unchanged. Errors from the version query or the scripts are
 * not caught here.
 */
using System;
using System.Reflection;
using Serilog;
using Pelvazo.Localization;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Reflection;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P1R01;

public class FromV2016P0R07TimeZoneFunctionUpgrader : IWarehouseUpgrader
{
    /// <summary>
    /// Compared using System.Version ordering, field by field: "13.0.4001.0" passes, while
    /// "12.0.6024.0" does not.
    /// </summary>
    private static readonly Version SqlServer2016 = new Version("13.0.1601.5");

    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        if (GetSqlServerVersion(executorContext.WarehouseCommandExecutor) >= SqlServer2016)
        {
            // Update to calculate TimeZone() using built-in function
            var timezoneSql = ReadQuery("UpdateTimeZoneToTimeZoneFunction.sql");
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(timezoneSql, logger);

            // Update UtcToTimeZone() to use built-in function where possible
            var utcSql = ReadQuery("UpdateUtcToTimeZoneFunction.sql");
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(utcSql, logger);
        }
    }

    private static Version GetSqlServerVersion(IWarehouseCommandExecutor executor)
    {
        // SERVERPROPERTY('ProductVersion') returns text such as "13.0.1601.5", which the Version
        // constructor parses; text it cannot parse throws.
        return new Version((string) executor.ExecuteScalar(new QTextQuery("SELECT SERVERPROPERTY('ProductVersion')"), default));
    }

    private string ReadQuery(string filename)
    {
        return GetType().Assembly.GetEmbeddedResourceString("ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P1R01." + filename);
    }

    public Version FromVersion
    {
        get { return WarehouseVersion.V2016P0R07; }
    }
}
