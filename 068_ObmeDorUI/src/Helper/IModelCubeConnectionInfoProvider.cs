/*
 * Declares two lookups for a model resource: its cube connection info and its storage engine.
 */
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

public interface IModelCubeConnectionInfoProvider {
    ICubeConnectionInfo GetCubeConnection(IModelResource modelResource);

    StorageEngine GetStorageEngine(IModelResource modelResource);
}
