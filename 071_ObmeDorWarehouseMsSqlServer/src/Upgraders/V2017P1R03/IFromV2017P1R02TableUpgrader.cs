/*
 * Upgrades one described table and column through a query executor, with logging.
 */
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R03;

public interface IFromV2017P1R02TableUpgrader
{
    void Upgrade(IDatabaseQueryExecutor executor, FromV2017P1R02TableAndColumn tableToUpdate, ILogger logger);
}
