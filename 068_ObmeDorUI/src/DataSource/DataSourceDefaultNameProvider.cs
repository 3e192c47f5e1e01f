/*
 * Builds a display name for a configured data source. It first reads the default name from the
 * latest metadata for the source's package, and asks the data source process itself only when that
 * name is null. The settings are converted to their serialization model before they are sent to
 * the process. Whichever name is chosen gets the source's Code appended after a space, and both
 * remote steps pass the caller's cancellation token along.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;

namespace ObmeDor.UI.DataSource
{
    public class DataSourceDefaultNameProvider : IDataSourceDefaultNameProvider
    {
        public DataSourceDefaultNameProvider(
            ILatestDataSourceMetadataProvider dataSourceMetadataProvider,
            IHasCustomDefaultNameClient dataSourceClient,
            ObmeDor.ModelUpdating.IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter)
        {
            _dataSourceMetadataProvider = dataSourceMetadataProvider;
            _dataSourceClient = dataSourceClient;
            _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
        }

        public async Task<string> GenerateDefaultName(IConfiguredDataSource dataSource,
            CancellationToken cancellationToken)
        {
            var defaultName = await DefaultNameFromMetadata(dataSource, cancellationToken)
                .ConfigureAwait(false);

            // Only null triggers the fallback, so an empty name from the metadata is kept as it is
            // and the process is never asked.
            if (defaultName == null)
            {
                defaultName = await DefaultNameFromSource(dataSource, cancellationToken)
                    .ConfigureAwait(false);
            }

            // For example, name "Sales" with Code "EU" gives "Sales EU", and an empty or null Code
            // gives "Sales". A null name concatenates as empty, so a null name with Code "EU"
            // gives " EU".
            return defaultName + ((string)dataSource.Code == string.Empty || dataSource.Code == null ? string.Empty : $" {dataSource.Code}");
        }

        private Task<string> DefaultNameFromSource(IConfiguredDataSource dataSource,
            CancellationToken cancellationToken)
        {
            // The process call takes settings in their serialization model, not the domain
            // collection.
            var settings = _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);

            return _dataSourceClient.DefaultName(
                dataSource,
                settings,
                TimeSpan.FromMinutes(60), cancellationToken);
        }

        private async Task<string> DefaultNameFromMetadata(IConfiguredDataSource dataSource,
            CancellationToken cancellationToken)
        {
            var metadata = await _dataSourceMetadataProvider
                .GetMetadataAsync(dataSource.PackageId, cancellationToken)
                .ConfigureAwait(false);

            return metadata.DefaultName;
        }

        private readonly ILatestDataSourceMetadataProvider _dataSourceMetadataProvider;
        private readonly IHasCustomDefaultNameClient _dataSourceClient;
        private readonly ObmeDor.ModelUpdating.IDataSourceSettingsCollectionConverter
            _dataSourceSettingsCollectionConverter;
    }
}
