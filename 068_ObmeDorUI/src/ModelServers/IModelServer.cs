namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// The servers a model is deployed to, as a model-server resource holds them: the cube server and the
    /// warehouse server, whose stored secrets can be blanked.
    /// </summary>
    public interface IModelServer
    {
        ICubeServerState Cube { get; }

        IWarehouseServerState Warehouse { get; }

        void CleanSensitiveInfo();
    }
}
