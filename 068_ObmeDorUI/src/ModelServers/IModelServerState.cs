namespace ObmeDor.UI.ModelServers
{
    public interface IModelServerState
    {
        void CleanSensitiveInfo();
        /// <summary>
        /// Cube server side of the model's server settings.
        /// </summary>
        ICubeServerState Cube { get; }
        IWarehouseServerState Warehouse { get; }
    }
}
