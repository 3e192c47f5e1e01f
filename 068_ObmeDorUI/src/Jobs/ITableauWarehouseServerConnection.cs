/*
 * Derives the server string that Tableau should use to reach a configured warehouse server.
 */
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Jobs
{
    public interface ITableauWarehouseServerConnection
    {
        string GetServer(IConfiguredWarehouseServer warehouseServer);
    }
}
