/*
 * Decides whether a cube server is present, given either its state or its configured form.
 */
namespace ObmeDor.UI.ModelServers
{
    public interface IHasCubeServerJudge
    {
        bool HasCubeServer(ICubeServerState cubeServer);
        bool HasCubeServer(IConfiguredCubeServer cubeServer);
    }
}
