/*
 * Holds a model's cube server state, warehouse server state and optional Tableau connection as
 * read-only references. The two-argument constructor sets Tableau to none. CleanSensitiveInfo
 * forwards only to the cube and warehouse states, so the Tableau connection is left as it is.
 */
using Pelvazo.Collections;
using ObmeDor.Tableau.Server;

namespace ObmeDor.UI.ModelServers
{
    internal class ModelServerState : IModelServer, IModelServerState
    {
        public ModelServerState(ICubeServerState cubeServer, IWarehouseServerState warehouseServer)
            : this(cubeServer, warehouseServer, Maybe.None<TableauServerConnection>())
        {
        }

        public ModelServerState(ICubeServerState cubeServer, IWarehouseServerState warehouseServer, Maybe<TableauServerConnection> tableau)
        {
            Cube = cubeServer;
            Warehouse = warehouseServer;
            Tableau = tableau;
        }

        public ICubeServerState Cube { get; }
        public IWarehouseServerState Warehouse { get; }
        public Maybe<TableauServerConnection> Tableau { get; }

        public void CleanSensitiveInfo()
        {
            Cube.CleanSensitiveInfo();
            Warehouse.CleanSensitiveInfo();
        }
    }
}
