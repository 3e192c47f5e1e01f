/*
 * Stores, reads and removes the file behind a data source resource by delegating to a stored-file
 * manager. Setting a file first turns the input file into a blob through the blob factory.
 * Removing a file clears the stored file, then passes a hydrated data source, built with the
 * additional data sources provider, to a cleared-file handler.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Resources.DomainReferences;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Manages the blob representing the contents of a data source.
    /// </summary>
    public class DataSourceStoredFileManager : IDataSourceStoredFileManager
    {
        private IStoredFileManager _storedFileManager;

        private IDataSourceHydrater _dataSourceHydrater;

        private IConfiguredDataSourceOnFileClearedHandler _onFileClearedHandler;

        private IDataSourceBlobFactory _blobFactory;

        private IAdditionalDataSourcesProvider _additionalDataSourcesProvider;

        /// <summary>
        /// Manages the blob representing the contents of a data source.
        /// </summary>
        public DataSourceStoredFileManager(IStoredFileManager storedFileManager, IDataSourceHydrater dataSourceHydrater, IConfiguredDataSourceOnFileClearedHandler onFileClearedHandler, IDataSourceBlobFactory blobFactory, IAdditionalDataSourcesProvider additionalDataSourcesProvider)
        {
            _storedFileManager = storedFileManager;
            _dataSourceHydrater = dataSourceHydrater;
            _onFileClearedHandler = onFileClearedHandler;
            _blobFactory = blobFactory;
            _additionalDataSourcesProvider = additionalDataSourcesProvider;
        }

        /// <inheritdoc />
        public Blob GetFile(DataSourceResource resource)
        {
            // Reads directly from the stored-file manager with no conversion.
            return _storedFileManager.GetFile(resource);
        }

        /// <inheritdoc />
        public async Task SetFile(DataSourceResource resource, IFile file, CancellationToken cancellationToken)
        {
            // The blob is awaited before anything is stored, so a failed or cancelled blob
            // creation leaves the current file in place.
            _storedFileManager.SetFile(resource, await _blobFactory.CreateBlob(resource, file, cancellationToken).ConfigureAwait(false));
        }

        /// <inheritdoc />
        public async Task RemoveFile(DataSourceResource resource, CancellationToken cancellationToken)
        {
            // Clearing comes before hydration and the handler call, so if either of those throws,
            // the file is already cleared.
            _storedFileManager.ClearFile(resource);
            await _onFileClearedHandler.OnFileCleared(_dataSourceHydrater.Hydrate(resource, _additionalDataSourcesProvider), cancellationToken).ConfigureAwait(false);
        }
    }
}
