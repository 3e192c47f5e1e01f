/*
 * Hands out cube command executors and the storage engine for the current model server. It
 * substitutes a null cube server and StorageEngine.None when no model server exists or the model
 * is judged warehouse-only.
 */
using Pelvazo.Collections;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.CubeClient;
using ObmeDor.UI.Helper;
using IModelServerProvider = ObmeDor.UI.Helper.IModelServerProvider;

namespace ObmeDor.UI.ModelServers;

public class CubeConnectionProvider 
    : ICubeConnectionProvider
{
    private readonly IModelServerProvider _modelServerProvider;
    private readonly IWarehouseOnlyModelJudge _warehouseOnlyModelJudge;

    public CubeConnectionProvider(IModelServerProvider modelServerProvider, IWarehouseOnlyModelJudge warehouseOnlyModelJudge)
    {
        _modelServerProvider = modelServerProvider;
        _warehouseOnlyModelJudge = warehouseOnlyModelJudge;
    }
    public ICubeCommandExecutor CreateCommandExecutor(IReadOnlyDatabaseOwner databaseOwner)
    {
        var modelServer = _modelServerProvider.ModelServer.OrNull();
        // Both members apply the same two checks in the same order. A model server that exists is
        // still bypassed when IsWarehouseOnly returns true, so its cube is not used here.
        if (modelServer == null || _warehouseOnlyModelJudge.IsWarehouseOnly())
            return new NullCubeServer().CreateCubeCommandExecutor(databaseOwner);

        return modelServer.Cube.CreateCubeCommandExecutor(databaseOwner);
    }

    public StorageEngine StorageEngine
    {
        get
        {
            var modelServer = _modelServerProvider.ModelServer.OrNull();
            if (modelServer == null || _warehouseOnlyModelJudge.IsWarehouseOnly())
                return StorageEngine.None;
            return modelServer.Cube.StorageEngine;
        }
    }
}
