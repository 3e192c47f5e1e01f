/*
 * Combines a configured cube server and a configured warehouse server into one model server.
 * Connection refreshes go to both servers, and the status counts as fresh only when both are
 * fresh. Name checking merges both servers' checker factories, and the legacy interface members
 * return the same two instances.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.ModelServers;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.UI.ModelServers
{
    public class ConfiguredModelServer : IConfiguredModelServer
    {
        public ConfiguredModelServer( IConfiguredCubeServer cube, IConfiguredWarehouseServer warehouse )
        {
            Cube = cube;
            Warehouse = warehouse;
        }

        public void RefreshConnectionStatus()
        {
            Cube.RefreshConnectionStatus();
            Warehouse.RefreshConnectionStatus();
        }

        /// <summary>
        /// A new aggregate factory is built on every read, from the two servers' current factories.
        /// </summary>
        public IModelNameCheckerFactory NameCheckerFactory =>
            new AggregateNameCheckerFactory( new[] {Cube.NameCheckerFactory, Warehouse.NameCheckerFactory} );

        public bool IsConnectionStatusFresh => Cube.IsConnectionStatusFresh && Warehouse.IsConnectionStatusFresh;

        public IConfiguredCubeServer Cube { get; }
        ICubeServer ILegacyModelServer.Cube => Cube;

        public IConfiguredWarehouseServer Warehouse { get; }
        IWarehouseServer ILegacyModelServer.Warehouse => Warehouse;
    }
}
