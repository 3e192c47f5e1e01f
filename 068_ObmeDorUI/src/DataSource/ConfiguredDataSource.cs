/*
 * Wraps a stored data source resource as a configured data source. Most properties read and write
 * the resource's persisted state, fetched anew on each access. Metadata-driven values such as
 * capabilities, settings metadata, the legacy flag and system parameters come from the
 * latest-metadata provider, keyed by the state's package id, on every call; nothing is cached
 * here. Schema and connection freshness work by comparing a summary stored in state against one
 * rebuilt from the current settings, stored file and gateway; UpdateSourceTables and
 * UpdateConnectionStatus store those summaries. OAuth freshness compares the current
 * OAuth-relevant settings with the settings saved alongside the first stored token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.DataSourceMetadata;
using GarmeFen.Core;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Licensing;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.JsonSerialization;
using ObmeDor.DataSource;
using Pelvazo.Primitives;
using Pelvazo.Threading.Tasks;

#pragma warning disable CS0618 // Type or member is obsolete
namespace ObmeDor.UI.DataSource
{
    public partial class ConfiguredDataSource : IConfiguredDataSource
    {
        /// <summary>
        /// The single backing resource: state, name, stored file and persisted id all come from it.
        /// </summary>
        private IDataSourceResource resource;
        private IAdditionalDataSourcesProvider additionalDataSourcesProvider;
        private ILatestDataSourceMetadataProvider dataSourceMetadataProvider;
        private IDataSourceSettingsSystemParameterProvider systemParameterProvider;
        private IDataSourceSettingComparer dataSourceSettingsComparer;
        private DataSourceOAuthSettingsCollectionComparer oAuthSettingsCollectionComparer;
        private IDataSourceSupportsDataGatewaysJudge supportsDataGatewaysJudge;
        private IDataSourceHydrater dataSourceHydrater;
        private global::ObmeDor.Core.DataSources.IDataSourceLicenseUsageProvider dataSourceLicenseUsageProvider;
        private ICachingOAuthTokensRepository oAuthTokensRepository;
        private IDataSourceSettingCollectionSerializationConverter settingCollectionSerializationConverter;
        private IDataSourceModelSchemaProvider dataSourceModelSchemaProvider;

        /// <summary>
        /// Only stores the collaborators. ConnectionId gets a fresh Guid per instance, so two
        /// wrappers over the same resource have different ConnectionIds yet are still Equal,
        /// because Equals uses the domain id.
        /// </summary>
        public ConfiguredDataSource(
          IDataSourceResource resource,
          IAdditionalDataSourcesProvider additionalDataSourcesProvider,
          ILatestDataSourceMetadataProvider dataSourceMetadataProvider,
          IDataSourceSettingsSystemParameterProvider systemParameterProvider,
          IDataSourceSettingComparer dataSourceSettingsComparer,
          DataSourceOAuthSettingsCollectionComparer dataSourceOAuthSettingsCollectionComparer,
          IDataSourceSupportsDataGatewaysJudge supportsDataGatewaysJudge,
          IDataSourceHydrater dataSourceHydrater,
          global::ObmeDor.Core.DataSources.IDataSourceLicenseUsageProvider dataSourceLicenseUsageProvider,
          ICachingOAuthTokensRepository oAuthTokensRepository,
          IDataSourceSettingCollectionSerializationConverter settingCollectionSerializationConverter,
          IDataSourceModelSchemaProvider dataSourceModelSchemaProvider)
        {
            this.resource = resource;
            this.additionalDataSourcesProvider = additionalDataSourcesProvider;
            this.dataSourceMetadataProvider = dataSourceMetadataProvider;
            this.systemParameterProvider = systemParameterProvider;
            this.dataSourceSettingsComparer = dataSourceSettingsComparer;
            this.oAuthSettingsCollectionComparer = dataSourceOAuthSettingsCollectionComparer;
            this.supportsDataGatewaysJudge = supportsDataGatewaysJudge;
            this.dataSourceHydrater = dataSourceHydrater;
            this.dataSourceLicenseUsageProvider = dataSourceLicenseUsageProvider;
            this.oAuthTokensRepository = oAuthTokensRepository;
            this.settingCollectionSerializationConverter = settingCollectionSerializationConverter;
            this.dataSourceModelSchemaProvider = dataSourceModelSchemaProvider;
            this.ConnectionId = Guid.NewGuid();
        }

        public TableAndColumns[] GetTablesAndColumns()
        {
            return this.dataSourceModelSchemaProvider.GetTablesAndColumns(this.resource);
        }

        /// <summary>
        /// Builds settings metadata from the full list of setting definitions and their version.
        /// Each call fetches the metadata again through GetMetadata.
        /// </summary>
        private IDataSourceSettingsMetadata GetSettingsMetadata(
          CancellationToken cancellationToken)
        {
            IDataSourceMetadataModel dataSourceMetadataModel = this.GetMetadata(cancellationToken);
            return (IDataSourceSettingsMetadata)new global::ObmeDor.UI.DataSourceMetadata.DataSourceSettingsMetadata(dataSourceMetadataModel.SettingMetadataDefinitions.AllSettingsMetadata, dataSourceMetadataModel.SettingMetadataDefinitions.Version);
        }

        private IDataSourceMetadataModel GetMetadata(
          CancellationToken cancellationToken)
        {
            // Keyed by the package id in the current state, so changing the state's package id
            // changes which metadata every dependent property sees.
            return this.dataSourceMetadataProvider.GetMetadata(this.PackageId, cancellationToken);
        }

        private Task<IDataSourceMetadataModel> GetMetadataAsync(
          CancellationToken cancellationToken)
        {
            return this.dataSourceMetadataProvider.GetMetadataAsync(this.PackageId, cancellationToken);
        }

        public DomainObjectId Id => ((IHasDomainId)this.State).Id;

        public IDataSourceSettingCollection Settings
        {
            get => this.State.Settings;
            set => this.State.Settings = value;
        }

        /// <summary>
        /// System parameters come first, then user parameters. The list is rebuilt and metadata
        /// re-fetched on every access.
        /// </summary>
        public IReadOnlyList<IParameter> Parameters => this.SystemParameters.Concat<IParameter>((IEnumerable<IParameter>)this.UserParameters).ToList<IParameter>();

        public IReadOnlyList<UserParameter> UserParameters => ((IUserParameterProvider)this.State).UserParameters;

        /// <summary>
        /// The provider derives parameters from the setting definitions and current settings, and a
        /// source time zone parameter is always appended last.
        /// </summary>
        public IEnumerable<SystemParameter> SystemParameters => this.systemParameterProvider.GetParameters(this.GetMetadata(CancellationToken.None).SettingMetadataDefinitions, this.Settings).Append<SystemParameter>(this.CreateDataSourceTimezoneParameter());

        /// <summary>
        /// A max-length string parameter whose value is the current SourceTimeZoneId, cast to
        /// string.
        /// </summary>
        private SystemParameter CreateDataSourceTimezoneParameter() => new SystemParameter(ModelParameterNames_NonLocal.SourceTimeZone, (global::ObmeDor.Core.Relational.DataType)global::ObmeDor.Core.Relational.StringDataType.Max, (string)this.SourceTimeZoneId.Value, false, ModelParameterDescriptions.TimeZone, "SourceTimeZoneId");

        public void UpdateSetting(global::ObmeDor.Core.Source.IDataSourceSetting setting) => this.State.UpdateSetting(setting);

        public void AddParameter(UserParameter userParameter) => this.State.AddParameter(userParameter);

        public void RemoveParameter(Guid parameterId) => this.State.RemoveParameter(parameterId);

        public GlobalGenerationId GlobalGenerationId
        {
            get => this.State.GlobalGenerationId;
            set => this.State.GlobalGenerationId = value;
        }

        public TablesGenerationId TablesGenerationId
        {
            get => this.State.TablesGenerationId;
            set => this.State.TablesGenerationId = value;
        }

        public IDictionary<string, Guid> KeyGenerations => this.State.KeyGenerations;

        public IDictionary<VirtualTableId, Guid> TableKeyGenerations => this.State.TableKeyGenerations;

        public IDictionary<string, Guid> TablesKeyGenerations => this.State.TablesKeyGenerations;

        public Guid ConnectionId { get; }

        public DataSourcePackageId PackageId => this.State.PackageId;

        public ProcessorArchitecture ProcessorArchitecture => this.State.ProcessorArchitecture;

        /// <summary>
        /// The stored gateway id is kept only when the judge confirms gateway support for the
        /// current metadata, settings and stored file; otherwise the selector returns null. When
        /// state holds no gateway, the judge is not consulted.
        /// </summary>
        public Maybe<DataGatewayId> DataGatewayId => this.State.DataGatewayId.Select<DataGatewayId>((Func<DataGatewayId, DataGatewayId>)(id => this.supportsDataGatewaysJudge.SupportsDataGateways(this.GetMetadata(CancellationToken.None), this.Settings, (IStoredFileStreamProvider)this.StoredFile) ? id : (DataGatewayId)null));

        public IStoredFileStreamProvider StoredFile => this.resource.StoredFile;

        public string Name
        {
            // Reads and writes only the default-culture value of the resource's localized name.
            get => ((IResource)this.resource).Name.DefaultCultureValue;
            set => ((IResource)this.resource).Name.SetDefaultCultureValue(value);
        }

        public void SetProcessorArchitecture(ProcessorArchitecture processorArchitecture) => this.State.SetProcessorArchitecture(processorArchitecture);

        public IDataSourceCapabilities Capabilities => this.GetMetadata(CancellationToken.None).Capabilities;

        /// <summary>
        /// Asynchronous counterpart of Capabilities that passes the cancellation token to the
        /// metadata fetch.
        /// </summary>
        public Task<IDataSourceCapabilities> GetCapabilitiesAsync(CancellationToken cancellationToken) => this.GetMetadataAsync(cancellationToken).Select<IDataSourceMetadataModel, IDataSourceCapabilities>((Func<IDataSourceMetadataModel, IDataSourceCapabilities>)(m => m.Capabilities));

        /// <summary>
        /// Keeps only the given settings whose keys the metadata marks overridable, in their
        /// original order, and tags them with the definitions' version. For example, settings with
        /// keys A, B, C and overridable keys {B} give [B]. Metadata is fetched twice, once for the
        /// settings metadata and once for the version.
        /// </summary>
        public IDataSourceSettingOverrides GetOverridableSettings(
          IEnumerable<global::ObmeDor.Core.Source.IDataSourceSetting> settings,
          CancellationToken cancellationToken)
        {
            IDataSourceSettingsMetadata settingsMetadata = this.GetSettingsMetadata(cancellationToken);
            IDataSourceMetadataModel dataSourceMetadataModel = this.GetMetadata(cancellationToken);
            // The keys go into a set so that each setting's key is checked with one lookup.
            HashSet<string> overridableKeys = settingsMetadata.OverridableKeys.ToHashSet<string>();
            return (IDataSourceSettingOverrides)new DataSourceSettingOverrides((IReadOnlyList<global::ObmeDor.Core.Source.IDataSourceSetting>)settings.Where<global::ObmeDor.Core.Source.IDataSourceSetting>((Func<global::ObmeDor.Core.Source.IDataSourceSetting, bool>)(s => overridableKeys.Contains(s.Key))).ToList<global::ObmeDor.Core.Source.IDataSourceSetting>(), dataSourceMetadataModel.SettingMetadataDefinitions.Version);
        }

        public IncrementalLoadTimestampColumnSettings IncrementalLoadSettings
        {
            get => this.State.IncrementalLoadSettings;
            set => this.State.IncrementalLoadSettings = value;
        }

        public AutoSourceLoadDefaults AutoSourceLoadDefaults
        {
            get => this.State.AutoSourceLoadDefaults;
            set => this.State.AutoSourceLoadDefaults = value;
        }

        public IncrementalLoadType DefaultIncrementalType
        {
            get => this.State.DefaultIncrementalType;
            set => this.State.DefaultIncrementalType = value;
        }

        public IncrementalLoadType QuickIncrementalType
        {
            get => this.State.QuickIncrementalType;
            set => this.State.QuickIncrementalType = value;
        }

        public PreviewSettings PreviewSettings
        {
            get => this.State.PreviewSettings;
            set => this.State.PreviewSettings = value;
        }

        public ProcessSettings ProcessSettings => this.State.ProcessSettings;

        public void RegenerateId() => this.State.RegenerateId();

        public DataSourceCode Code
        {
            get => this.State.Code;
            set => this.State.Code = value;
        }

        public string DataGatewayName => this.State.DataGatewayName;

        public bool IsLegacy => this.GetMetadata(CancellationToken.None).IsLegacy;

        /// <summary>
        /// Looks up additional resources by this resource's persisted id and hydrates each with the
        /// same provider. New wrapper instances are created on every access.
        /// </summary>
        public IReadOnlyList<IConfiguredDataSource> AdditionalDataSources => this.additionalDataSourcesProvider.GetAllAdditionalDataSources(((IPersistedObject)this.resource).Id).Select<IDataSourceResource, IConfiguredDataSource>((Func<IDataSourceResource, IConfiguredDataSource>)(r => this.dataSourceHydrater.Hydrate(r, this.additionalDataSourcesProvider))).ToList<IConfiguredDataSource>();

        public bool UserDisabled
        {
            get => this.State.UserDisabled;
            set => this.State.UserDisabled = value;
        }

        /// <summary>
        /// Combines the package id and UserDisabled flag with license usage. The asynchronous check
        /// is blocked on synchronously, holding the calling thread until it completes.
        /// </summary>
        public bool Enabled => DataSourceEnabled.IsEnabled(new DataSourceUsageProperties((string)this.PackageId, this.UserDisabled), this.dataSourceLicenseUsageProvider, CancellationToken.None).ConfigureAwait(false).GetAwaiter().GetResult();

        public ProfileSettings ProfileSettings
        {
            get => this.State.ProfileSettings;
            set => this.State.ProfileSettings = value;
        }

        public BclTimeZoneId SourceTimeZoneId
        {
            get => this.State.SourceTimeZoneId;
            set => this.State.SourceTimeZoneId = value;
        }

        public ISourceTables SourceTables => this.State.SourceTables;

        /// <summary>
        /// Stores the new tables together with a refresh-schema summary of the current settings,
        /// which IsSourceSchemaFresh later compares against.
        /// </summary>
        public void UpdateSourceTables(ISourceTables sourceTables) => this.State.UpdateSourceTables(sourceTables, this.ComputeRefreshSchemaTriggerSummary(CancellationToken.None));

        public RefreshSchemaTriggerSummary LastRefreshSourceSchemaSettingSummary => this.State.LastRefreshSourceSchemaSettingSummary;

        /// <summary>
        /// False when no schema refresh has been recorded. Otherwise the stored summary must match
        /// one rebuilt now, compared using the settings comparer and current settings metadata.
        /// </summary>
        public bool IsSourceSchemaFresh => this.LastRefreshSourceSchemaSettingSummary != (RefreshSchemaTriggerSummary)null && new RefreshSchemaSummaryComparer(this.dataSourceSettingsComparer, this.GetSettingsMetadata(CancellationToken.None)).SummariesEqual(this.LastRefreshSourceSchemaSettingSummary, this.ComputeRefreshSchemaTriggerSummary(CancellationToken.None));

        public bool IsOffline
        {
            get => this.State.IsOffline;
            set => this.State.IsOffline = value;
        }

        /// <summary>
        /// Same pattern as IsSourceSchemaFresh, using the summary recorded by
        /// UpdateConnectionStatus.
        /// </summary>
        public bool IsConnectionStatusFresh => this.LastTestConnectionSettingSummary != (TestConnectionTriggerSummary)null && new TestConnectionSummaryComparer(this.dataSourceSettingsComparer, this.GetSettingsMetadata(CancellationToken.None)).SummariesEqual(this.LastTestConnectionSettingSummary, this.ComputeTestConnectionTriggerSummary(CancellationToken.None));

        /// <summary>
        /// False when there are no OAuth tokens. Otherwise the current OAuth settings are compared
        /// with the settings and version saved with the first token, limited to keys whose metadata
        /// affects OAuth and checked against the metadata's interactive OAuth version.
        /// </summary>
        public bool AreOAuthTokensFresh => this.LastOAuthSettings.Select<bool>((Func<(IDataSourceSettingCollection Settings, Version Version), bool>)(s =>
        {
            // Throws only when tokens exist but the current metadata declares no interactive OAuth
            // options.
            Version version = this.GetMetadata(CancellationToken.None).Capabilities.InteractiveOAuthOptions.Select<Version>((Func<IInteractiveOAuthOptions, Version>)(o => o.Version)).Or<Version>((Func<Version>)(() => throw new Exception("Missing OAuth capability")));
            return this.oAuthSettingsCollectionComparer.Equals(this.ComputeOAuthSettings(CancellationToken.None), s.Settings, s.Version, this.SettingKeysThatAffectsOAuth(CancellationToken.None), version);
        })).Or<bool>((Func<bool>)(() => false));

        /// <summary>
        /// Stores the result together with a summary of the settings it was obtained under, so
        /// IsConnectionStatusFresh can later detect changes.
        /// </summary>
        public void UpdateConnectionStatus(CompositeTestConnectionResult status) => this.State.UpdateConnectionStatus(status, this.ComputeTestConnectionTriggerSummary(CancellationToken.None));

        public CompositeTestConnectionResult LastKnownConnectionStatus => this.State.LastKnownConnectionStatus;

        public IReadOnlyList<Diagnostic> LastKnownDiagnostics
        {
            get => this.State.LastKnownDiagnostics;
            set => this.State.LastKnownDiagnostics = value;
        }

        public TestConnectionTriggerSummary LastTestConnectionSettingSummary => this.State.LastTestConnectionSettingSummary;

        public bool LastConnectionWasInReadOnlyMode
        {
            get => this.State.LastConnectionWasInReadOnlyMode;
            set => this.State.LastConnectionWasInReadOnlyMode = value;
        }

        /// <summary>
        /// None when no tokens exist. Otherwise the first token is read from the repository here
        /// for its version, and again inside ParseTokenSettings for its settings.
        /// </summary>
        public Maybe<(IDataSourceSettingCollection, Version)> LastOAuthSettings => !this.OAuthTokens.Any<OAuthTokenId>() ? Maybe.None<(IDataSourceSettingCollection Settings, Version Version)>() : (Maybe<(IDataSourceSettingCollection Settings, Version Version)>)(this.ParseTokenSettings(), this.oAuthTokensRepository.GetOAuthTokens(this.OAuthTokens.First<OAuthTokenId>()).Version);

        /// <summary>
        /// Requires at least one token, since First throws on an empty list. Deserializes the first
        /// token's persisted AuthorizedSettings JSON and converts it to the domain settings
        /// collection.
        /// </summary>
        private IDataSourceSettingCollection ParseTokenSettings() => ((ISerializationConverter<IDataSourceSettingCollection, ObmeDor.SerializationModel.SDataSourceSettingCollection>)this.settingCollectionSerializationConverter).ToDomainModel(JsonSerializerExtensions.PelvazoFromPersistedJson<ObmeDor.SerializationModel.SDataSourceSettingCollection>(this.oAuthTokensRepository.GetOAuthTokens(this.OAuthTokens.First<OAuthTokenId>()).AuthorizedSettings));

        public bool HasCompanies => this.GetMetadata(CancellationToken.None).Capabilities.CompanyOptions != null;

        /// <summary>
        /// Casts the resource on every access, so all forwarding properties reflect its current
        /// Data. A resource that doesn't implement this interface throws InvalidCastException.
        /// </summary>
        private IDataSourceState State => ((IModellerResource<IDataSourceState>)this.resource).Data;

        public IReadOnlyList<OAuthTokenId> OAuthTokens
        {
            get => this.State.OAuthTokens;
            set => this.State.OAuthTokens = value;
        }

        public void ClearDataGateway() => this.State.ClearDataGateway();

        public void SetDataGateway(DataGatewayId gatewayId, string gatewayName) => this.State.SetDataGateway(gatewayId, gatewayName);

        public bool PipelineRetriesEnabled
        {
            get => this.State.PipelineRetriesEnabled;
            set => this.State.PipelineRetriesEnabled = value;
        }

        public int MinutesBetweenRetries
        {
            get => this.State.MinutesBetweenRetries;
            set => this.State.MinutesBetweenRetries = value;
        }

        public int NumberOfRetries
        {
            get => this.State.NumberOfRetries;
            set => this.State.NumberOfRetries = value;
        }

        public KnownSourceDimensions KnownSourceDimensions
        {
            get => this.State.KnownSourceDimensions;
            set => this.State.KnownSourceDimensions = value;
        }

        private RefreshSchemaTriggerSummary ComputeRefreshSchemaTriggerSummary(
          CancellationToken cancellationToken)
        {
            // Settings returns State.Settings, so this uses the same input as
            // ComputeTestConnectionTriggerSummary.
            return this.CreateRefreshSchemaTriggerSummary(this.Settings, this.GetSettingsMetadata(cancellationToken));
        }

        private TestConnectionTriggerSummary ComputeTestConnectionTriggerSummary(
          CancellationToken cancellationToken)
        {
            return this.CreateTestConnectionTriggerSummary(this.State.Settings, this.GetSettingsMetadata(cancellationToken));
        }

        private IEnumerable<string> SettingKeysThatAffectsOAuth(
          CancellationToken cancellationToken)
        {
            // Lazily filtered, so metadata is read when the caller enumerates it, yielding the
            // keys of settings flagged AffectsOAuth.
            return this.GetMetadata(cancellationToken).SettingMetadataDefinitions.AllSettingsMetadata.Where<IDataSourceSettingMetadata>((Func<IDataSourceSettingMetadata, bool>)(s => s.AffectsOAuth)).Select<IDataSourceSettingMetadata, string>((Func<IDataSourceSettingMetadata, string>)(s => s.Key));
        }

        /// <summary>
        /// hasFile stays null when the metadata defines no stored file or the file-location setting
        /// is absent. Otherwise it records whether a file exists, and contentHash is set only when
        /// it does. For example, a file-based source with no uploaded file gives hasFile false and
        /// a null hash. Processor architecture and gateway are included too.
        /// </summary>
        private TestConnectionTriggerSummary CreateTestConnectionTriggerSummary(
          IDataSourceSettingCollection settings,
          IDataSourceSettingsMetadata metadata)
        {
            bool? hasFile = new bool?();
            string contentHash = (string)null;
            IStoredFileDefinition storedFileDefinition = metadata.StoredFileDefinition;
            // Checking the file-location setting first means file presence is only reported when
            // the settings actually point at a stored file.
            if (storedFileDefinition != null && settings.GetSetting(storedFileDefinition.FileLocationKey) != null)
            {
                hasFile = new bool?(this.StoredFile.HasFile);
                if (this.StoredFile.HasFile)
                    contentHash = this.StoredFile.ContentHash;
            }
            return new TestConnectionTriggerSummary(settings, this.ProcessorArchitecture, hasFile, contentHash, this.DataGatewayId);
        }

        /// <summary>
        /// Builds the file fields the same way as CreateTestConnectionTriggerSummary, but processor
        /// architecture is not part of this summary.
        /// </summary>
        private RefreshSchemaTriggerSummary CreateRefreshSchemaTriggerSummary(
          IDataSourceSettingCollection settings,
          IDataSourceSettingsMetadata metadata)
        {
            bool? hasFile = new bool?();
            string contentHash = (string)null;
            IStoredFileDefinition storedFileDefinition = metadata.StoredFileDefinition;
            if (storedFileDefinition != null && settings.GetSetting(storedFileDefinition.FileLocationKey) != null)
            {
                hasFile = new bool?(this.StoredFile.HasFile);
                if (this.StoredFile.HasFile)
                    contentHash = this.StoredFile.ContentHash;
            }
            return new RefreshSchemaTriggerSummary(settings, hasFile, contentHash, this.DataGatewayId);
        }

        /// <summary>
        /// Equality is by domain id alone, so any configured data source with the same id is equal
        /// regardless of ConnectionId or state contents.
        /// </summary>
        public override bool Equals(object obj) => obj is IConfiguredDataSource configuredDataSource && this.Id.Equals((object)((IHasDomainId)configuredDataSource).Id);

        /// <summary>
        /// Uses the same id as Equals, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode() => this.Id.GetHashCode();
    }
}
