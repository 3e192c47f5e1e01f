/*
 * Lists the setting keys that a data source's latest metadata marks as holding stored file paths.
 * The metadata is loaded by package id. Its setting definitions and version are wrapped in a
 * DataSourceSettingsMetadata, and the keys come from that object's StoredFileDefinition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.DataSource;

public class DataSourceMetadataFilePathKeysProvider: IDataSourceMetadataFilePathKeysProvider
{
    private readonly ILatestDataSourceMetadataProvider _metadataProvider;

    public DataSourceMetadataFilePathKeysProvider(ILatestDataSourceMetadataProvider metadataProvider)
    {
        _metadataProvider = metadataProvider;
    }

    public async Task<IReadOnlyList<string>> FilePathKeys(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        var settingsMetadata = await SettingsMetadata(dataSource, cancellationToken).ConfigureAwait(false);
            
        // A package with no StoredFileDefinition yields an empty array, so a caller looping over
        // the keys does nothing; otherwise the keys are copied into a new array.
        return settingsMetadata.StoredFileDefinition?.FilePathKeys.ToArray() ?? Array.Empty<string>();
    }
        
    private async Task<IDataSourceSettingsMetadata> SettingsMetadata(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        var metadata = await Metadata(dataSource, cancellationToken).ConfigureAwait(false);
        return new DataSourceSettingsMetadata(metadata.SettingMetadataDefinitions.AllSettingsMetadata, metadata.SettingMetadataDefinitions.Version);
    }

    private async Task<IDataSourceMetadataModel> Metadata(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        return await _metadataProvider.GetMetadataAsync(dataSource.PackageId, cancellationToken).ConfigureAwait(false);
    }
}
