using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders;

/// <summary>
/// Lesser functionality than IWarehouseUpgrader, as the version is not relevant.
/// </summary>
public interface ICompositeWarehouseUpgrader
{
    /// <summary>
    /// Uses the same context as IWarehouseUpgrader but has no FromVersion for ordering.
    /// </summary>
    void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger);
}
