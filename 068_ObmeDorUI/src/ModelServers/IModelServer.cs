namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// The servers a model is deployed to, as a model-server resource holds them: the cube server and the
    /// warehouse server, whose stored secrets can be blanked. The resource's name for the model server's
    /// state, so it is one with IModelServerState (the configured model server factory builds from that).
    /// </summary>
    public interface IModelServer : IModelServerState
    {
    }
}
