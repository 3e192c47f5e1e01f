namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// The cube server state of a model server with no cube server (NullCubeServerState).
    /// </summary>
    public interface INullCubeServerState : ICubeServerState
    {
    }
}
