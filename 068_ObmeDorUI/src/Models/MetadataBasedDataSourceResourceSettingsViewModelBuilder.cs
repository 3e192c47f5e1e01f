/*
 * Extends the metadata-driven settings view model with stored-file entries. The injected builder
 * produces the base pairs; when the metadata defines a file setting, UseStoredFile and FileName
 * taken from the stream provider are appended, and all pairs are gathered into one dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;

namespace ObmeDor.UI.Models;

public class MetadataBasedDataSourceResourceSettingsViewModelBuilder(IMetadataBasedDataSourceSettingsViewModelBuilder metadataBasedDataSourceSettingsViewModelBuilder)
{
    public IDictionary<string, object> BuildViewModel(IDictionary<string, object> settings, IDataSourceMetadataModel metadata, IStoredFileStreamProvider storedFileStreamProvider) 
        => metadataBasedDataSourceSettingsViewModelBuilder.BuildViewModel(settings, metadata)
                                                          .Concat(AdditionalSettings(metadata, storedFileStreamProvider))
                                                          .ToDictionary();

    private static IEnumerable<KeyValuePair<string, object>> AdditionalSettings(IDataSourceMetadataModel metadata, IStoredFileStreamProvider storedFileStreamProvider)
    {
        // With no file setting in the metadata nothing is appended, so the result holds only the
        // base pairs.
        if (new StoredFileSettingRetriever().GetFileDataSourceSetting(metadata.SettingMetadataDefinitions.AllSettingsMetadata) is not null)
        {
            yield return new KeyValuePair<string, object>("UseStoredFile", storedFileStreamProvider.HasFile);
            yield return new KeyValuePair<string, object>("FileName", storedFileStreamProvider.FileName);
        }
    }
}
