/*
 * Round-trips a data source state through the shared JSON serializer. It checks that the id,
 * package, settings, settings version, retry settings, auto-load defaults and generation id all
 * survive.
 */
using System;
using GarmeFen.Core;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.UI.Resources.Serialization;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class DataSourceStateSerializationTests
    {
        // What DataSourceResource stores as its JsonString (a new data source from DataSourceStateFactory's defaults) and reads back.
        [Fact]
        public void A_new_data_source_saved_and_loaded_keeps_its_id_settings_and_retry_settings()
        {
            // Sets a process-wide static key provider before any serialization. It is not reset
            // afterwards, so later code in the same process sees it.
            Pelvazo.Cryptography.EncryptionSettingsProvider.KeyProvider = new Pelvazo.Cryptography.BasicKeyProvider("test key");
            var state = new DataSourceState(new DataSourcePackageId("Sql"),
                new DataSourceSettingCollection(new IDataSourceSetting[] { new DataSourceStringSetting("Server", "localhost") }, new Version(1, 2)),
                ProcessorArchitecture.X64, new PreviewSettings(100), new ProcessSettings(5), new ProfileSettings(true, true),
                IncrementalLoadTimestampColumnSettings.From(null), new AutoSourceLoadDefaults("Created", null),
                new BclTimeZoneId("UTC"), PipelineRetrySettingsConstants.CloudDatasource);
            // The setting is replaced after construction, so the round trip must carry the updated
            // value rather than the one passed to the constructor.
            state.UpdateSetting(new DataSourceStringSetting("Server", "127.0.0.1"));

            var serializer = DataSourceJsonDataSerializer.Instance;
            var loaded = serializer.Deserialize(serializer.Serialize(state));

            Assert.Equal(state.Id, loaded.Id);
            Assert.Equal("Sql", (string)loaded.PackageId);
            Assert.Equal(ProcessorArchitecture.X64, loaded.ProcessorArchitecture);
            Assert.Equal("127.0.0.1", ((IDataSourceStringSetting)loaded.Settings.GetSetting("Server")).Value);
            Assert.Equal(new Version(1, 2), loaded.Settings.Version);
            // Retries enabled with a count of 3 come from the CloudDatasource retry constants that
            // were passed to the constructor.
            Assert.True(loaded.PipelineRetriesEnabled);
            Assert.Equal(3, loaded.NumberOfRetries);
            Assert.Equal("Created", loaded.AutoSourceLoadDefaults.CreatedTimestampColumn);
            // The generation id is compared against the original state's, so it must be stored
            // rather than made afresh on load.
            Assert.Equal(state.GlobalGenerationId, loaded.GlobalGenerationId);
        }
    }
}
