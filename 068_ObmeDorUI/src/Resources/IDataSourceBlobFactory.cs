/*
 * Asynchronously creates a blob from a data source resource and a file, with cancellation.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;

namespace ObmeDor.UI.Resources;

public interface IDataSourceBlobFactory
{
    Task<Blob> CreateBlob(DataSourceResource resource, IFile file, CancellationToken cancellationToken);
}
