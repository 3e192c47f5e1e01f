/*
 * Upgrades one described table and column through a query executor, with logging.
 */
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R02;

public interface IFromV2017P1R01TableUpgrader
{
    void Upgrade(IDatabaseQueryExecutor executor, FromV2017P1R01TableAndColumn fromV2017P1R01TableToUpdate, ILogger logger);
}
