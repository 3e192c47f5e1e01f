/*
 * Implements the configured data source contract as an inert null object that keeps only the name
 * it was constructed with. Collections, settings and capabilities are rebuilt empty or at fixed
 * defaults on every read. Mutating methods do nothing and several setters discard their value, so
 * nothing written through those members can be read back. Plain auto-properties, by contrast, hold
 * whatever is assigned. Its capabilities come from a nested class that reports nearly every
 * feature as absent.
 */
namespace ObmeDor.UI.Resources.DomainReferences
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using GarmeFen.Core;
    using GarmeFen.Core.OAuthTokens;
    using Pelvazo.Collections;
    using Pelvazo.DataSource.Api.Common.Schema;
    using Pelvazo.DataSource.Api.Metadata.Model;
    using ObmeDor.Core;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Parameters;
    using ObmeDor.Core.DomainModel.Preview;
    using ObmeDor.Core.IncrementalLoad;
    using ObmeDor.Core.IncrementalLoad.Auto;
    using ObmeDor.Core.Source;
    using ObmeDor.DataSource;

    /// <summary>
    /// Used by reference types to replace LastKnown data sources when the
    /// original data source cannot be resolved.
    /// </summary>
    public class NullDataSource : IConfiguredDataSource
    {
        /// <summary>
        /// Stands in for the data source of that name, which could not be found.
        /// </summary>
        public NullDataSource(string name)
        {
            // The name is the only constructor input. Every instance reports the same empty Id
            // whatever its name.
            Name = name;
        }

        public IReadOnlyList<IConfiguredDataSource> AdditionalDataSources
            => new List<IConfiguredDataSource>();

        public ProfileSettings ProfileSettings
        {
            get => new ProfileSettings(DetectDataRelationships: true, ProfileAdditionalSources: true);
            // The setter ignores its value, so the getter always returns a new ProfileSettings
            // with both flags true, whatever was assigned.
            set { }
        }

        /// <inheritdoc/>
        public void UpdateSetting(IDataSourceSetting setting)
        {
        }

        /// <inheritdoc/>
        public bool InitialSettingsChanged { get; set; }

        /// <summary>
        /// RegenerateId below does nothing, so this stays DomainObjectId.Empty for the lifetime of
        /// the object.
        /// </summary>
        public DomainObjectId Id => DomainObjectId.Empty;

        /// <inheritdoc/>
        public void RegenerateId()
        {
        }

        public string Name { get; set; }

        public void SetProcessorArchitecture(ProcessorArchitecture processorArchitecture)
        {
        }

        /// <inheritdoc/>
        public IDataSourceCapabilities Capabilities => new NullDataSourceCapabilities();

        /// <inheritdoc/>
        public Task<IDataSourceCapabilities> GetCapabilitiesAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Returns an already completed task wrapping a new NullDataSourceCapabilities.
            // Awaiting it never waits, and the cancellation token is not used.
            return Task.FromResult(Capabilities);
        }

        public IReadOnlyList<IParameter> Parameters => new List<IParameter>();

        /// <inheritdoc/>
        public IReadOnlyList<UserParameter> UserParameters { get; set; }

        public bool PipelineRetriesEnabled { get; set; }

        /// <inheritdoc/>
        public int MinutesBetweenRetries { get; set; }

        /// <inheritdoc/>
        public int NumberOfRetries { get; set; }

        /// <summary>
        /// Does nothing. Parameters always returns a new empty list, so a parameter added here
        /// never shows up there, and the separate UserParameters property is left untouched.
        /// </summary>
        public void AddParameter(UserParameter userParameter)
        {
        }

        public void RemoveParameter(Guid parameterId)
        {
        }

        public GlobalGenerationId GlobalGenerationId { get; set; }

        public TablesGenerationId TablesGenerationId { get; set; }

        /// <summary>
        /// These three dictionaries are getter-only and never assigned, so they keep their default
        /// value.
        /// </summary>
        public IDictionary<string, Guid> KeyGenerations { get; }

        public IDictionary<VirtualTableId, Guid> TableKeyGenerations { get; }

        public IDictionary<string, Guid> TablesKeyGenerations { get; }

        public BclTimeZoneId SourceTimeZoneId { get; set; }

        public IDataSourceSettingCollection Settings
        {
            // A new empty collection at version 1.0 is built on every read.
            get => new DataSourceSettingCollection(Array.Empty<IDataSourceSetting>(), new Version(1, 0));
            // The setter discards the value, and UpdateSetting above also does nothing, so
            // settings can never be changed on this object.
            set => _ = value;
        }

        public IReadOnlyList<Diagnostic> LastKnownDiagnostics { get; set; }

        public TestConnectionTriggerSummary LastTestConnectionSettingSummary { get; set; }

        public bool LastConnectionWasInReadOnlyMode { get; set; }

        public Maybe<ValueTuple<IDataSourceSettingCollection, Version>> LastOAuthSettings { get; }

        public bool HasCompanies { get; set; }

        public IReadOnlyList<OAuthTokenId> OAuthTokens { get; set; }

        /// <summary>
        /// No stored file is available, so this returns null.
        /// </summary>
        public IStoredFileStreamProvider StoredFile => null;

        public Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection SerializedSettings => new Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection();

        public Maybe<DataGatewayId> DataGatewayId
        {
            get;
            set;
        }

        public TableAndColumns[] GetTablesAndColumns()
        {
            // Returns null rather than an array, so a caller iterating the result must check for
            // null first.
            return null;
        }

        public string DataGatewayName
        {
            get;
            set;
        }

        /// <summary>
        /// True only when DataGatewayId holds a value. SetDataGateway and ClearDataGateway do
        /// nothing, so only assigning DataGatewayId directly changes this, and DataGatewayName is
        /// set independently of it.
        /// </summary>
        public bool UsesGateway =>
            DataGatewayId.Select(_ => true).Or(false);

        public void ClearDataGateway()
        {
        }

        public void SetDataGateway(DataGatewayId gatewayId, string gatewayName)
        {
        }

        public IEnumerable<SystemParameter> SystemParameters => Array.Empty<SystemParameter>();

        /// <summary>
        /// Guid.Empty, in line with the empty Id.
        /// </summary>
        public Guid ConnectionId => Guid.Empty;

        public DataSourcePackageId PackageId { get; }

        public ProcessorArchitecture ProcessorArchitecture
        {
            // Always Anycpu; both this setter and SetProcessorArchitecture ignore their input.
            get => ProcessorArchitecture.Anycpu;
            set { }
        }

        public KnownSourceDimensions KnownSourceDimensions { get; set; }

        /// <summary>
        /// Connection status and OAuth tokens always report fresh, and the UpdateConnectionStatus
        /// overloads do nothing.
        /// </summary>
        public bool IsConnectionStatusFresh => true;

        public bool AreOAuthTokensFresh => true;

        public bool IsOffline { get; set; }

        public bool UserDisabled { get; set; }

        public void UpdateConnectionStatus(CompositeTestConnectionResult status)
        {
        }

        public CompositeTestConnectionResult LastKnownConnectionStatus { get; set; }

        public ISourceTables SourceTables
        {
            // A new empty related-table set is built on every read.
            get => new RelatedSourceTables(Enumerable.Empty<ISourceTable>());
        }

        public void UpdateSourceTables(ISourceTables sourceTables)
        {
        }

        public void UpdateConnectionStatus(CompositeTestConnectionResult status, TestConnectionTriggerSummary connectionSummary)
        {
        }

        public void UpdateSourceTables(ISourceTables sourceTables, RefreshSchemaTriggerSummary refreshSchemaTriggerSummary)
        {
        }

        public RefreshSchemaTriggerSummary LastRefreshSourceSchemaSettingSummary { get; set; }

        /// <summary>
        /// Always reported as not fresh. Both UpdateSourceTables overloads do nothing, so no
        /// refresh can change this.
        /// </summary>
        public bool IsSourceSchemaFresh => false;

        public IDataSourceSettingOverrides GetOverridableSettings(IEnumerable<IDataSourceSetting> settings, System.Threading.CancellationToken cancellationToken)
        {
            // Returns DataSourceSettingOverrides.None() whatever settings are passed; the
            // cancellation token is not used.
            return DataSourceSettingOverrides.None();
        }

        /// <inheritdoc/>
        public IncrementalLoadTimestampColumnSettings IncrementalLoadSettings
        {
            get => new();
            set { }
        }

        /// <inheritdoc/>
        public AutoSourceLoadDefaults AutoSourceLoadDefaults
        {
            get;
            set;
        }

        /// <inheritdoc/>
        public IncrementalLoadType DefaultIncrementalType
        {
            get;
            set;
        }

        /// <inheritdoc/>
        public IncrementalLoadType QuickIncrementalType
        {
            get;
            set;
        }

        public PreviewSettings PreviewSettings
        {
            // Built from 10000 on every read, and the setter ignores assignment. ProcessSettings
            // below is likewise fixed, with MaxParallelMaterializeSource set to 5.
            get => new(10000);
            set
            {
            }
        }

        public ProcessSettings ProcessSettings => new(MaxParallelMaterializeSource: 5);

        /// <inheritdoc/>
        public DataSourceCode Code { get; set; }

        /// <summary>
        /// Always reports disabled. UserDisabled is a separate settable flag and does not affect
        /// this value.
        /// </summary>
        public bool Enabled => false;

        public bool IsLegacy => false;

        /// <summary>
        /// A class that implements does not support any options.
        /// </summary>
        private class NullDataSourceCapabilities : IDataSourceCapabilities
        {
            /// <summary>
            /// Only CanCompareColumnsWithColumns and HasRelationships report true; every other flag
            /// is false. The Maybe options are None, CompanyOptions is never assigned,
            /// UnfilterableTables is empty, and table descriptions are neither supplied with the
            /// table list nor on demand.
            /// </summary>
            public bool ProvidesAllRelationships => false;

            public bool IsFilterable => false;

            public bool HasDefaultFilters => false;

            public bool HasUntrustworthyDataTypes => false;

            public IReadOnlyList<VirtualTableId> UnfilterableTables { get; } = new List<VirtualTableId>(0);

            public bool HasUntrustworthyTimestamp(VirtualTableId tableId)
            {
                return false;
            }

            public bool HasFrequentDeletions => false;

            public bool HasKeys => false;

            public bool CanCompareColumnsWithColumns => true;

            public bool HasRelationships => true;

            public bool HasLookups => false;

            public bool HasCrossDataSourceKey => false;

            public bool HasCompositeTables => false;

            /// <inheritdoc />
            public ITableDescriptionCapabilities TableDescriptions { get; } = new TableDescriptionCapabilities
                (
                    suppliedWithTableList: false,
                    suppliedOnDemand: false
                );

            public ICompanyOptions CompanyOptions { get; }

            public Maybe<IInteractiveOAuthOptions> InteractiveOAuthOptions { get; } = Maybe.None<IInteractiveOAuthOptions>();

            public Maybe<IQueryableOptions> IsQueryable { get; } = Maybe.None<IQueryableOptions>();

            public bool HasCollation => false;

            public bool HasSecurity => false;

            public bool HasAnalytics => false;

            public bool IncrementalFiltersOnly => false;

            public bool SupportsRowDeletes => false;
        }
    }
}
