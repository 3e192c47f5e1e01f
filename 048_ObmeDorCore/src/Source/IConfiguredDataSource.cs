using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.DataSource;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.Core.Source;

/// <summary>
/// Selects which timestamp, if any, incremental loads track: the processed-at time, the last
/// incremental run, or none.
/// </summary>
public enum TimestampTrackingType {
    ProcessedAt,
    LastIncremental,
    None
}

/// <summary>
/// Domain object for one configured source connection, combining its parameters, proxy connection
/// info and retry settings.
/// </summary>
[CannotApplyEqualityOperator]
public interface IConfiguredDataSource : IDomainObject, IMutableParameterProvider, IDataSourceProxyConnectionInfo, IPipelineRetrySettings
{
    string Name { get; set; }
    void SetProcessorArchitecture(ProcessorArchitecture processorArchitecture);

    /// <summary>
    /// Returns capabilities if known immediately, otherwise null. In this case use
    /// <see cref="GetCapabilitiesAsync"/> to use the data source connector to find the capabilities.
    /// </summary>
    IDataSourceCapabilities Capabilities { get; }

    /// <summary>
    /// Connects to the data source using the connector and retrieves the data source capabilities.
    /// </summary>
    Task<IDataSourceCapabilities> GetCapabilitiesAsync(CancellationToken cancellationToken);
    /// <summary>
    /// Builds an override set from the given settings so a single fetch can use changed values
    /// without altering the stored settings.
    /// </summary>
    IDataSourceSettingOverrides GetOverridableSettings(IEnumerable<IDataSourceSetting> settings, CancellationToken cancellationToken);
    IncrementalLoadTimestampColumnSettings IncrementalLoadSettings { get; set; }

    /// <summary>
    /// This is the cached version of the last time the Auto Maintenance wizard was run. It may be different to
    /// the actual settings in the pipelines.
    /// </summary>
    AutoSourceLoadDefaults AutoSourceLoadDefaults { get; set; }
    /// <summary>
    /// Incremental type used for a normal pipeline refresh.
    /// </summary>
    IncrementalLoadType DefaultIncrementalType { get; set; }
    /// <summary>
    /// Incremental type used for a quick refresh, which may differ from the default.
    /// </summary>
    IncrementalLoadType QuickIncrementalType { get; set; }
    PreviewSettings PreviewSettings { get; set; }
    ProcessSettings ProcessSettings { get; }
    void UpdateSetting(IDataSourceSetting setting);
    void RegenerateId();
    DataSourceCode Code { get; set; }
    string? DataGatewayName { get; }
    bool UserDisabled { get; set; }
    /// <summary>
    /// Read-only, unlike UserDisabled, which the user sets directly.
    /// </summary>
    bool Enabled { get; }

    bool IsLegacy { get; }
    /// <summary>
    /// Further sources exposed alongside this one; the list may be empty.
    /// </summary>
    IReadOnlyList<IConfiguredDataSource> AdditionalDataSources { get; }

    ProfileSettings ProfileSettings { get; set; }
    BclTimeZoneId SourceTimeZoneId { get; set; }
    ISourceTables SourceTables { get; }
    /// <summary>
    /// Replaces the whole source table set rather than merging into it.
    /// </summary>
    void UpdateSourceTables(ISourceTables sourceTables);
    /// <summary>
    /// Not the local time, but instead the UTC time when refresh sources was last successfully run.
    /// </summary>
    [CanBeNull]
    RefreshSchemaTriggerSummary LastRefreshSourceSchemaSettingSummary { get; }
    /// <summary>
    /// Tells callers whether the stored table list can be reused without refreshing the schema
    /// again.
    /// </summary>
    bool IsSourceSchemaFresh { get; }
    bool IsOffline { get; set; }
    // This is just a helper: we can calculate it, it doesn't need to be set.
    KnownSourceDimensions KnownSourceDimensions { get; set; }
    bool IsConnectionStatusFresh { get; }
    bool AreOAuthTokensFresh { get; }
    /// <summary>
    /// Replaces the last known status, which LastTestConnectionSettingSummary follows.
    /// </summary>
    void UpdateConnectionStatus(CompositeTestConnectionResult status);
    [CanBeNull]
    CompositeTestConnectionResult LastKnownConnectionStatus { get; }
    IReadOnlyList<Diagnostic> LastKnownDiagnostics { get; set; }

    /// <summary>
    /// This gets cleared out the same time as <see cref="LastKnownConnectionStatus"/>.
    /// </summary>
    [CanBeNull]
    TestConnectionTriggerSummary LastTestConnectionSettingSummary { get; }
    bool LastConnectionWasInReadOnlyMode { get; set; }

    /// <summary>
    /// This is used to keep a copy of the information the ODataV2Connector needs to call across to the GraphApiConnector to get
    /// OAuthTokens.
    /// </summary>
    Maybe<(IDataSourceSettingCollection, Version)> LastOAuthSettings { get; }
    /// <summary>
    /// When true, table lookups can be narrowed by company, as GetSourceTableIds does with
    /// ISelectedCompanies.
    /// </summary>
    bool HasCompanies { get; }
    void ClearDataGateway();
    /// <summary>
    /// Sets both the gateway id and the display name so the two never disagree.
    /// </summary>
    void SetDataGateway(DataGatewayId gatewayId, string gatewayName);
}
