using System;
using GarmeFen.Core;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.DataSource;
using Pelvazo.DataSource.Api.Common.Schema;
using System.Collections.Generic;

using Pelvazo.Attributes;
namespace ObmeDor.Core.Source;

/// <summary>
/// Stored state behind a configured data source. Its setters change persisted values directly.
/// </summary>
[CannotApplyEqualityOperator]
public interface IDataSourceState : IDomainState, IHasDomainId, IUserParameterProvider
{
    void SetProcessorArchitecture(ProcessorArchitecture processorArchitecture);
    IncrementalLoadTimestampColumnSettings IncrementalLoadSettings { get; set; }
    AutoSourceLoadDefaults AutoSourceLoadDefaults { get; set; }
    IncrementalLoadType DefaultIncrementalType { get; set; }
    IncrementalLoadType QuickIncrementalType { get; set; }
    PreviewSettings PreviewSettings { get; set; }
    ProcessSettings ProcessSettings { get; set; }
    IDataSourceSettingCollection Settings { get; set; }
    void UpdateSetting(IDataSourceSetting setting);
    /// <summary>
    /// Set when the settings differ from the ones the source was created with.
    /// </summary>
    bool InitialSettingsChanged { get; set; }
    void RegenerateId();
    DataSourceCode Code { get; set; }
    string? DataGatewayName { get; set; }
    ProfileSettings ProfileSettings { get; set; }
    ISourceTables SourceTables { get; }
    /// <summary>
    /// The schema summary is stored together with the tables, so the two stay in step.
    /// </summary>
    void UpdateSourceTables(ISourceTables sourceTables, RefreshSchemaTriggerSummary refreshSchemaTriggerSummary);
    RefreshSchemaTriggerSummary LastRefreshSourceSchemaSettingSummary { get; set; }
    bool IsOffline { get; set; }
    bool UserDisabled { get; set; }
    /// <summary>
    /// Stores the status together with the settings summary it was tested under.
    /// </summary>
    void UpdateConnectionStatus(CompositeTestConnectionResult status, TestConnectionTriggerSummary connectionSummary);
    CompositeTestConnectionResult? LastKnownConnectionStatus { get; set; }
    IReadOnlyList<Diagnostic> LastKnownDiagnostics { get; set; }
    TestConnectionTriggerSummary? LastTestConnectionSettingSummary { get; set; }
    bool LastConnectionWasInReadOnlyMode { get; set; }
    void ClearDataGateway();
    void SetDataGateway(DataGatewayId gatewayId, string gatewayName);

    DataSourcePackageId PackageId { get; }
    ProcessorArchitecture ProcessorArchitecture { get; }
    Maybe<DataGatewayId> DataGatewayId { get; set; }
    /// <summary>
    /// The GlobalGenerationId is incremented anytime any key within any source schema or the
    /// source table list changes.
    /// It can be used by other sources as a means of detecting if the cached version is up to date.
    /// The interesting interaction is <see cref="TablesGenerationId"/>
    /// </summary>
    GlobalGenerationId GlobalGenerationId { get; set; }
    /// <summary>
    /// TablesGenerationId is incremented anytime the list of source tables changes.
    /// Individual SourceTable GenerationId's record the generation number in which their source schemas last changed.
    /// The table list might change without any table key changes (Light Refresh, for example) or table keys might
    /// change without the table list changing (Dynamic pipeline instance change).
    /// If a table list is obsolete, they are guaranteed to end up with different hash results.
    /// As a special case: GlobalGenerationId should always be greater than or equal to TablesGenerationId.
    /// </summary>
    TablesGenerationId TablesGenerationId { get; set; }
    /// <summary>
    /// Generation marker per key. A new Guid means the schema under that key has changed.
    /// </summary>
    IDictionary<string, Guid> KeyGenerations { get; }
    /// <summary>
    /// This one is is used by Warehouse queries.
    /// </summary>
    IDictionary<VirtualTableId, Guid> TableKeyGenerations { get; }
    /// <summary>
    /// Generation markers for table keys, separate from the per-VirtualTableId map.
    /// </summary>
    IDictionary<string, Guid> TablesKeyGenerations { get; }
    BclTimeZoneId SourceTimeZoneId { get; set; }
    void AddParameter(UserParameter userParameter);
    void RemoveParameter(System.Guid parameterId);
    bool PipelineRetriesEnabled { get; set; }
    int MinutesBetweenRetries { get; set; }
    int NumberOfRetries { get; set; }
    IReadOnlyList<OAuthTokenId> OAuthTokens { get; set; }
    // This is just a helper: we can calculate it, it doesn't need to be set.
    KnownSourceDimensions KnownSourceDimensions { get; set; }
}
