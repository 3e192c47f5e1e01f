/*
 * Returns the metadata for a set of requested setting keys, ordered so that settings reached
 * through dependency walks come before the rest. It loads the latest metadata for the data
 * source's package and builds one lazy query. The query concatenates each key's post-order
 * dependency walk with the requested definitions, keeps only requested keys and removes repeated
 * keys.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;
using GalveDor.Core;

namespace ObmeDor.UI.DataSource
{
    public class DataSourceSettingsProvider : IDataSourceSettingsProvider
    {
        private readonly ILatestDataSourceMetadataProvider metadataProvider;
        private readonly IConfiguredDataSource dataSource;
        private readonly IDependentSettingsRetriever dependentSettingsRetriever;

        public DataSourceSettingsProvider(ILatestDataSourceMetadataProvider metadataProvider, IConfiguredDataSource dataSource, IDependentSettingsRetriever dependentSettingsRetriever)
        {
            this.metadataProvider = metadataProvider;
            this.dataSource = dataSource;
            this.dependentSettingsRetriever = dependentSettingsRetriever;
        }

        public async Task<IEnumerable<IDataSourceSettingMetadata>> GetSettingsOrderedByDependencies(IEnumerable<string> settingKeys, CancellationToken cancellationToken)
        {
            var metadata = await metadataProvider.GetMetadataAsync(dataSource.PackageId, cancellationToken).ConfigureAwait(false);
            // ToHashSet collapses duplicate keys and gives constant-time Contains checks for the
            // filters below.
            return GetOrderedSettings(settingKeys.ToHashSet(), metadata.SettingMetadataDefinitions);
        }


        private IEnumerable<IDataSourceSettingMetadata> GetOrderedSettings(HashSet<string> settingKeys, IDataSourceSettingsMetadataDefinitions settingsMetadataDefinitions)
        {
            var fromDependencies = settingKeys
                .SelectMany(s => dependentSettingsRetriever.GetAllDependentSettingsPostOrder(s, settingsMetadataDefinitions));
            var fromOriginal = settingsMetadataDefinitions.AllSettingsMetadata
                .Where(s => settingKeys.Contains(s.Key));

            // Dependency results come first, so the position from the walk is the one kept when
            // DistinctBy drops later entries with the same key. Dependencies that were not
            // requested are filtered out. The query is lazy, so dependency retrieval runs only
            // when the caller enumerates it.
            return fromDependencies
                .Concat(fromOriginal)
                .Where(s => settingKeys.Contains(s.Key))
                .DistinctBy(s => s.Key);
        }
    }
}
