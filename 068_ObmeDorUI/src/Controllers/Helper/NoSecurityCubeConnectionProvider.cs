/*
 * Wraps another cube connection info provider so the connection it returns skips per-user
 * security. It wraps the inner server connection in NoUserSecurityServerConnection and rebuilds
 * the cube connection info with the same database and cube names. Storage engine lookups pass
 * straight through.
 */
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Query.Connections;

namespace ObmeDor.UI.Controllers.Helper;

internal class NoSecurityCubeConnectionProvider : IModelCubeConnectionInfoProvider
{
    private readonly IModelCubeConnectionInfoProvider _connectionProvider;
    private readonly ICubeConnectionInfoFactory _cubeConnectionInfoFactory;

    public NoSecurityCubeConnectionProvider(IModelCubeConnectionInfoProvider connectionProvider, ICubeConnectionInfoFactory cubeConnectionInfoFactory)
    {
        _connectionProvider = connectionProvider;
        _cubeConnectionInfoFactory = cubeConnectionInfoFactory;
    }

    public ICubeConnectionInfo? GetCubeConnection(IModelResource modelResource)
    {
        var cubeConnectionInfo = _connectionProvider.GetCubeConnection(modelResource);
        // When the inner provider has no connection for the resource, null is returned without
        // building anything.
        if (cubeConnectionInfo == null)
        {
            return null;
        }

        IServerConnectionInfo serverConnectionInfo = new NoUserSecurityServerConnection(cubeConnectionInfo.ServerConnectionInfo);

        return _cubeConnectionInfoFactory.CreateCubeConnectionInfo(serverConnectionInfo, cubeConnectionInfo.DatabaseName, cubeConnectionInfo.CubeName);
    }

    public StorageEngine GetStorageEngine(IModelResource modelResource)
    {
        return _connectionProvider.GetStorageEngine(modelResource);
    }
}
