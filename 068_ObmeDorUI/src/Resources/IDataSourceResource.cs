/*
 * A data source resource that combines the modeller, resource and persisted contracts and adds
 * access to a stored file stream provider.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Persistence;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Resources;

public interface IDataSourceResource : IModellerResource<IDataSourceState>,IResource,IPersistedObject
{
    IStoredFileStreamProvider StoredFile { get; }
}
