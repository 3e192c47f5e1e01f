/*
 * One upgrade step that runs against a context and reports its FromVersion.
 */
using System;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders
{
    public interface IWarehouseUpgrader
    {
        void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger);
        Version FromVersion { get; }
    }
}
