using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;

namespace ObmeDor.UI.Resources;

/// <summary>
/// Makes the data source's stored file through the portal's blob factory: the blob kind its extension and content
/// type map to (an Excel, CSV, zip, XML, JSON or text blob), named after the file. The stored file manager then checks
/// that the data source takes that kind.
/// </summary>
public class DataSourceBlobFactory : IDataSourceBlobFactory
{
    private readonly IBlobFactory _blobFactory;

    public DataSourceBlobFactory(IBlobFactory blobFactory)
    {
        _blobFactory = blobFactory;
    }

    public Task<Blob> CreateBlob(DataSourceResource resource, IFile file, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        return Task.FromResult(_blobFactory.CreateBlob(file));
    }
}
