/*
 * Upgrades the warehouse from V2016P0R06 by running two SQL scripts embedded in this assembly,
 * DeployAssembly.sql and then SetExtendedProperties.sql, through the database query executor. The
 * scripts come from a lazy iterator, so each one is read only when the loop reaches it, inside the
 * try block.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Serilog;
using Pelvazo.Exceptions;
using ObmeDor.Core.Warehouse;
using Pelvazo.Reflection;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R07;

public class FromV2016P0R06ClrAssemblyUpgrader : IWarehouseUpgrader
{
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        // Enumeration is deferred, so a failure reading or running DeployAssembly.sql ends the
        // loop before SetExtendedProperties.sql is read.
        var scripts = GetDeployAssemblyScripts();

        try
        {
            foreach (var script in scripts)
            {
                executorContext.DatabaseQueryExecutor.ExecuteNonQuery(script, logger);
            }
        }
        catch (Exception ex)
        {
            // Exceptions for which AlwaysThrow() is true are rethrown; any other is only logged as
            // a warning, and the step returns normally.
            if (ex.AlwaysThrow())
                throw;

            logger.Warning(ex, "Failed to update warehouse clr assembly");
        }
    }

    private IEnumerable<string> GetDeployAssemblyScripts()
    {
        yield return ReadQuery("DeployAssembly.sql");
        yield return ReadQuery("SetExtendedProperties.sql");
    }

    private string ReadQuery(string filename)
    {
        // The resource name is this namespace plus the file name, e.g.
        // "ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R07.DeployAssembly.sql".
        return this.GetType().Assembly.GetEmbeddedResourceString("ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R07." + filename);
    }

    public Version FromVersion
    {
        get { return WarehouseVersion.V2016P0R06; }
    }
}
