/*
 * Bundles a cube server and a warehouse server, with a call to refresh connection status and a
 * flag for whether that status is fresh.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.Core.ModelServers;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.ModelServers
{
    public interface ILegacyModelServer
    {
        ICubeServer Cube { get; }
        IWarehouseServer Warehouse { get; }
        void RefreshConnectionStatus();
        bool IsConnectionStatusFresh { get; }
    }
}
