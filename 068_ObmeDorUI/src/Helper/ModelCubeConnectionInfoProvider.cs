using GarmeFen.Core.Resources.DataSources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

/// <summary>
/// A model's cube connection is the model resource's own (its model server's connection, its database and cube);
/// a model with no usable model server reference has none.
/// </summary>
public class ModelCubeConnectionInfoProvider : IModelCubeConnectionInfoProvider
{
    public ICubeConnectionInfo GetCubeConnection(IModelResource modelResource)
    {
        if (modelResource is not ModelResource model || model.ModelServerResourceReference?.IsUsable != true)
            return null;
        return model.GetCubeConnection();
    }

    public StorageEngine GetStorageEngine(IModelResource modelResource)
    {
        return GetCubeConnection(modelResource)?.StorageEngine ?? StorageEngine.None;
    }
}
