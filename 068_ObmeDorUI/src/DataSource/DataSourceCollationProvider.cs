/*
 * Fetches the collation of a configured data source from its data source process, or returns null
 * when the package's latest metadata says the source has no collation. It converts the stored
 * settings to their serialization model, sends them through the collation client and converts the
 * returned DTO back to a SourceCollation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.DataSource.Collations;
using ObmeDor.ModelUpdating;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using ObmeDor.UI.DataSourceMetadata;

namespace ObmeDor.UI.DataSource;

public class DataSourceCollationProvider: IDataSourceCollationProvider
{
    private readonly IHasCollationClient _dataSourceClient;
    private readonly IDataSourceSettingsCollectionConverter _settingsCollectionConverter;
    private readonly ISourceCollationConverter _collationConverter;
    private readonly ILatestDataSourceMetadataProvider _dataSourceMetadataProvider;

    public DataSourceCollationProvider(IHasCollationClient dataSourceClient,
        IDataSourceSettingsCollectionConverter settingsCollectionConverter,
        ISourceCollationConverter collationConverter,
        ILatestDataSourceMetadataProvider dataSourceMetadataProvider)
    {
        _dataSourceClient = dataSourceClient;
        _settingsCollectionConverter = settingsCollectionConverter;
        _collationConverter = collationConverter;
        _dataSourceMetadataProvider = dataSourceMetadataProvider;
    }
    public async Task<SourceCollation?> GetCollation(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        var metadata = await _dataSourceMetadataProvider.GetMetadataAsync(dataSource.PackageId, cancellationToken).ConfigureAwait(false);

        // Checking the capability first means sources without collation never reach the client
        // call.
        if (!metadata.Capabilities.HasCollation)
        {
            return null;
        }
            
        var collationDataSourceContext = _settingsCollectionConverter.ToSerializationModel(dataSource.Settings);
        // The proxy timeout is fixed at 60 minutes; the cancellation token is passed through
        // separately.
        var sourceCollationDto = await _dataSourceClient.GetCollation(dataSource, collationDataSourceContext,  TimeSpan.FromMinutes(60), cancellationToken).ConfigureAwait(false);
        return _collationConverter.FromSerializationModel(sourceCollationDto);
    }
}
