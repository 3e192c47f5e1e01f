using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;

namespace ObmeDor.UI.Resources;

public interface IDataSourceStoredFileManager
{
    /// <summary>
    /// Returns the blob of the file stored for the data source.
    /// </summary>
    Blob GetFile(DataSourceResource dataSource);

    /// <summary>
    /// Stores the file for the dataSource, and updates version and modified time for dataSource.
    /// </summary>
    Task SetFile(DataSourceResource dataSource, IFile file, CancellationToken cancellationToken);

    /// <summary>
    /// Removes the data source file from the associated resource folder.
    /// </summary>
    Task RemoveFile(DataSourceResource dataSource, CancellationToken cancellationToken);
}
