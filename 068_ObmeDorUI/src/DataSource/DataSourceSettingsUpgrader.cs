/*
 * Brings a data source resource's stored settings up to the settings version published in the
 * latest package metadata. UpgradeSettings checks the main settings and the settings kept in the
 * last test-connection and last schema-refresh summaries. Each collection older than the metadata
 * version is serialized, sent through IDataSourceSettingsUpgraderClient to the data source
 * process, and converted back. The summaries are rebuilt rather than edited and carry the
 * resource's stored-file state along. Work on one resource is serialized by a static named lock
 * keyed by the resource Id, which every instance of this class shares.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;
using Pelvazo.Threading;
using Pelvazo.Web.Core.WebFarm;

namespace ObmeDor.UI.DataSource
{
    public class DataSourceSettingsUpgrader : IDataSourceSettingsUpgrader
    {
        private readonly ILogger logger;
        private readonly ILatestDataSourceMetadataProvider dataSourceMetadataProvider;
        private readonly IDataSourceSettingsUpgraderClient settingsUpgraderProxy;
        private readonly IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter;


        public DataSourceSettingsUpgrader(ILogger logger, ILatestDataSourceMetadataProvider dataSourceMetadataProvider, IDataSourceSettingsUpgraderClient settingsUpgraderProxy, IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter)
        {
            this.logger = logger;
            this.dataSourceMetadataProvider = dataSourceMetadataProvider;
            this.settingsUpgraderProxy = settingsUpgraderProxy;
            this.dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
        }

        /// <summary>
        /// The lock is static so all instances share it; callers for different resources take
        /// different names and do not block each other.
        /// </summary>
        private static readonly AsyncNamedLock Lock = new AsyncNamedLock();

        public async Task UpgradeSettings(IDataSourceResource dataSourceResource)
        {
            // Metadata is fetched before taking the lock and without cancellation. Its setting
            // definitions version is the target for all three collections.
            var metadata = await dataSourceMetadataProvider.GetMetadataAsync(dataSourceResource.Data.PackageId, CancellationToken.None)
                                                           .ConfigureAwait(false);

            // This check runs outside the lock, so a resource that is already current never waits
            // on it.
            if (DataSourceNeedsUpgrade(dataSourceResource, metadata))
            {
                using (await Lock.Lock(dataSourceResource.Id.ToString()).ConfigureAwait(false))
                {
                    // Each collection is checked again inside the lock. A caller that waited while
                    // another upgraded the same resource then skips the work, provided that
                    // upgrade returned a collection at the target version.
                    if (SettingsNeedUpgrade(dataSourceResource.Data.Settings, metadata))
                    {
                        dataSourceResource.Data.Settings = await UpgradeSettings(dataSourceResource, dataSourceResource.Data.Settings, metadata.SettingMetadataDefinitions.Version)
                                                                 .ConfigureAwait(false);
                    }

                    // The summaries are optional. A null summary, or one without settings, makes
                    // SettingsNeedUpgrade false and is left untouched.
                    if (SettingsNeedUpgrade(dataSourceResource.Data.LastTestConnectionSettingSummary?.Settings, metadata))
                    {
                        await UpgradeLastTestConnectionSettings(dataSourceResource, dataSourceResource.Data.LastTestConnectionSettingSummary, metadata)
                            .ConfigureAwait(false);
                    }

                    if (SettingsNeedUpgrade(dataSourceResource.Data.LastRefreshSourceSchemaSettingSummary?.Settings, metadata))
                    {
                        await UpgradeLastRefreshSourceSchemaSettings(dataSourceResource, dataSourceResource.Data.LastRefreshSourceSchemaSettingSummary, metadata)
                            .ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only for a non-null collection strictly older than the metadata version:
        /// 2.0 against 3.0 is true, while 3.0 against 3.0 and null are false. NotNullWhen lets
        /// callers use the collection without a null check after a true result.
        /// </summary>
        private static bool SettingsNeedUpgrade([NotNullWhen(true)] IDataSourceSettingCollection? settings, IDataSourceMetadataModel metadata)
        {
            return settings != null && settings.Version < metadata.SettingMetadataDefinitions.Version;
        }

        /// <summary>
        /// Returns true when any one of the three collections is out of date, stopping at the first
        /// match.
        /// </summary>
        private static bool DataSourceNeedsUpgrade(IDataSourceResource dataSourceResource, IDataSourceMetadataModel metadata)
        {
            return SettingsNeedUpgrade(dataSourceResource.Data.Settings, metadata) ||
                   SettingsNeedUpgrade(dataSourceResource.Data.LastTestConnectionSettingSummary?.Settings, metadata) ||
                   SettingsNeedUpgrade(dataSourceResource.Data.LastRefreshSourceSchemaSettingSummary?.Settings, metadata);
        }

        private async Task UpgradeLastTestConnectionSettings(IDataSourceResource dataSourceResource, TestConnectionTriggerSummary testConnectionTriggerSummary, IDataSourceMetadataModel metadata)
        {
            logger.Debug("Upgrading data source last test connection settings for {DataSourceName} ({PackageId}) from {FromVersion} to {ToVersion}", dataSourceResource.Name,
                         dataSourceResource.Data.PackageId, testConnectionTriggerSummary.Settings.Version, metadata.SettingMetadataDefinitions.Version);

            // The stored-file values are taken from the summary's settings as they were before the
            // upgrade call.
            var (useStoredFile, contentHash) = StoredFileSettings(dataSourceResource, testConnectionTriggerSummary.Settings, metadata);
            // The rebuilt summary takes processor architecture and data gateway id from the
            // resource as it is now, not from the old summary.
            dataSourceResource.Data.LastTestConnectionSettingSummary = new TestConnectionTriggerSummary(
                await UpgradeSettings(dataSourceResource, testConnectionTriggerSummary.Settings, metadata.SettingMetadataDefinitions.Version).ConfigureAwait(false),
                dataSourceResource.Data.ProcessorArchitecture,
                useStoredFile, contentHash, dataSourceResource.Data.DataGatewayId);
        }

        /// <summary>
        /// Returns (null, null) unless the metadata defines a stored-file setting and these
        /// settings hold a value for its file location key. In that case the flag mirrors whether
        /// the resource has a stored file, and the hash is filled only when it does, giving (false,
        /// null) or (true, hash).
        /// </summary>
        private static (bool? useStoredFile, string? contentHash) StoredFileSettings(IDataSourceResource dataSourceResource, IDataSourceSettingCollection settings, IDataSourceMetadataModel metadata)
        {
            bool? useStoredFile = null;
            string? contentHash = null;

            if (StoredFileSettingsNeedUpdate(metadata, settings))
            {
                useStoredFile = dataSourceResource.StoredFile.HasFile;

                if (dataSourceResource.StoredFile.HasFile)
                {
                    contentHash = dataSourceResource.StoredFile.ContentHash;
                }
            }

            return (useStoredFile, contentHash);
        }

        private static bool StoredFileSettingsNeedUpdate(IDataSourceMetadataModel metadata, IDataSourceSettingCollection settings)
        {
            // A null definition means the package has no stored-file setting.
            var storedFileDefinition = new StoredFileSettingRetriever().GetStoredFileDefinition(metadata.SettingMetadataDefinitions.AllSettingsMetadata);
            return storedFileDefinition != null && settings.GetSetting(storedFileDefinition.FileLocationKey) != null;
        }

        private async Task UpgradeLastRefreshSourceSchemaSettings(IDataSourceResource dataSourceResource, RefreshSchemaTriggerSummary refreshSchemaTriggerSummary, IDataSourceMetadataModel metadata)
        {
            logger.Debug("Upgrading data source last refresh settings for {DataSourceName} ({PackageId}) from {FromVersion} to {ToVersion}", dataSourceResource.Name,
                         dataSourceResource.Data.PackageId, refreshSchemaTriggerSummary.Settings.Version, metadata.SettingMetadataDefinitions.Version);

            var (useStoredFile, contentHash) = StoredFileSettings(dataSourceResource, refreshSchemaTriggerSummary.Settings, metadata);
            dataSourceResource.Data.LastRefreshSourceSchemaSettingSummary = new RefreshSchemaTriggerSummary(
                await UpgradeSettings(dataSourceResource, refreshSchemaTriggerSummary.Settings, metadata.SettingMetadataDefinitions.Version).ConfigureAwait(false),
                useStoredFile, contentHash, dataSourceResource.Data.DataGatewayId);
        }

        /// <summary>
        /// Upgrades one collection by round-tripping it through the client. This method only
        /// converts to and from the serialization model and handles logging.
        /// </summary>
        private async Task<IDataSourceSettingCollection> UpgradeSettings(IDataSourceResource dataSource, IDataSourceSettingCollection settings, Version toVersion)
        {
            logger.Debug("Upgrading data source settings for {DataSourceName} ({PackageId}) from {FromVersion} to {ToVersion}", dataSource.Name,
                         dataSource.Data.PackageId, dataSource.Data.Settings.Version, toVersion);

            try
            {
                // A fresh connection info is built per call, so each upgrade request gets its own
                // ConnectionId.
                var localDataSourceConnectionInfo = new LocalDataSourceProxyConnectionInfo(dataSource);
                var dto = dataSourceSettingsCollectionConverter.ToSerializationModel(settings);
                // Waits up to 60 minutes for the proxy and cannot be cancelled. The target version
                // is sent in its string form.
                var upgradedDataSourceSettings = await settingsUpgraderProxy.UpgradeSettings(localDataSourceConnectionInfo, dto, toVersion.ToString(), TimeSpan.FromMinutes(60), CancellationToken.None).ConfigureAwait(false);
                return dataSourceSettingsCollectionConverter.FromSerializationModel(upgradedDataSourceSettings);
            }
            catch (Exception e) when (e is DataSourceException || e is InvalidWebFarmConfigurationException)
            {
                // Known data source and web farm configuration failures are logged as warnings.
                // Both catch branches rethrow, so the collection being upgraded is not replaced
                // and the caller sees the exception.
                logger.Warning(e, "Upgrading data source settings for {DataSourceName} ({PackageId}) failed: {Message}", dataSource.Name.DefaultCultureValue, dataSource.Data.PackageId, e.Message);
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is logged as an error and rethrown unchanged.
                logger.Error(e, "Unexpected error when upgrading data source settings for {DataSourceName} ({PackageId}): {Message}", dataSource.Name.DefaultCultureValue, dataSource.Data.PackageId, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Presents the resource to the data source client as a local connection. Package,
        /// architecture, settings, stored file and key generation dictionaries are read live from
        /// the resource, and the generation id and OAuth token setters write straight back into it.
        /// </summary>
        private class LocalDataSourceProxyConnectionInfo : IDataSourceProxyConnectionInfo
        {
            private readonly IDataSourceResource dataSourceResource;

            public LocalDataSourceProxyConnectionInfo(IDataSourceResource dataSourceResource)
            {
                this.dataSourceResource = dataSourceResource;
                ConnectionId = Guid.NewGuid();
            }

            public Guid ConnectionId { get; }
            public DataSourcePackageId PackageId => dataSourceResource.Data.PackageId;
            public ProcessorArchitecture ProcessorArchitecture => dataSourceResource.Data.ProcessorArchitecture;

            /// <summary>
            /// Always reports no data gateway, whatever the resource's DataGatewayId holds.
            /// </summary>
            public Pelvazo.Collections.Maybe<DataGatewayId> DataGatewayId => Pelvazo.Collections.Maybe.None<DataGatewayId>();

            /// <summary>
            /// No table and column list is supplied, so callers receive null.
            /// </summary>
            public TableAndColumns[]? GetTablesAndColumns()
            {
                return null;
            }

            public GlobalGenerationId GlobalGenerationId
            {
                get => dataSourceResource.Data.GlobalGenerationId;
                set => dataSourceResource.Data.GlobalGenerationId = value;
            }

            public TablesGenerationId TablesGenerationId
            {
                get => dataSourceResource.Data.TablesGenerationId;
                set => dataSourceResource.Data.TablesGenerationId = value;
            }
            
            public IDictionary<string, Guid> KeyGenerations => dataSourceResource.Data.KeyGenerations;
            public IDictionary<Pelvazo.DataSource.Api.Common.Schema.VirtualTableId, Guid> TableKeyGenerations => dataSourceResource.Data.TableKeyGenerations;
            public IDictionary<string, Guid> TablesKeyGenerations => dataSourceResource.Data.TablesKeyGenerations;
            public IStoredFileStreamProvider StoredFile => dataSourceResource.StoredFile;
            public IDataSourceSettingCollection Settings => dataSourceResource.Data.Settings;
            public IReadOnlyList<GarmeFen.Core.OAuthTokens.OAuthTokenId> OAuthTokens  {
                get => dataSourceResource.Data.OAuthTokens;
                set => dataSourceResource.Data.OAuthTokens = value;
            }
        }
    }


}
