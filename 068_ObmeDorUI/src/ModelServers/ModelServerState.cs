
namespace ObmeDor.UI.ModelServers
{
    internal class ModelServerState : IModelServer, IModelServerState
    {
        public ModelServerState(ICubeServerState cubeServer, IWarehouseServerState warehouseServer)
        {
            Cube = cubeServer;
            Warehouse = warehouseServer;
        }

        public ICubeServerState Cube { get; }
        public IWarehouseServerState Warehouse { get; }

        /// <summary>
        /// Blanks the stored secrets of both the cube and the warehouse; each state decides which
        /// of its fields count as sensitive.
        /// </summary>
        public void CleanSensitiveInfo()
        {
            Cube.CleanSensitiveInfo();
            Warehouse.CleanSensitiveInfo();
        }
    }
}
