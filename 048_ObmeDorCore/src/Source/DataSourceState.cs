/*
 * Holds the mutable state of one configured data source: identity, settings, source tables, last
 * connection and schema-refresh results, gateway, generation ids with their key maps, user
 * parameters, retry settings and OAuth tokens. The full constructor stores each value as given,
 * and the short one forwards to it with defaults. Most properties are plain get/set. Values that
 * belong together, such as tables with their refresh summary, connection status with its test
 * summary, and gateway id with its name, also have methods that set both at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.DataSource;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.Source;

/// <summary>
/// The stored state behind a configured data source (no file held it; written from <see cref="IDataSourceState"/> and its
/// two callers in 068: DataSourceStateFactory makes a new one from the connector's metadata defaults, DataSourceConverter
/// rebuilds a saved one with every value). A new data source gets a fresh id and generations, no tables, parameters,
/// diagnostics, connection status or gateway, and the connector's retry settings.
/// </summary>
[NoAutomaticRegistration]
public class DataSourceState : IDataSourceState
{
    /// <summary>
    /// The one collection this object owns: the constructor copies the given parameters into it,
    /// AddParameter and RemoveParameter change it in place, and UserParameters hands it out without
    /// copying.
    /// </summary>
    private readonly List<UserParameter> _parameters;

    /// <summary>
    /// Besides the defaults its summary names, both incremental load types are default and the code
    /// is built from an empty string. The offline, user-disabled, read-only mode and
    /// initial-settings-changed flags are false, and known source dimensions are null. The three
    /// retry values are read from retrySettings once, so later changes to it are not seen.
    /// </summary>
    public DataSourceState(DataSourcePackageId packageId, IDataSourceSettingCollection settings, ProcessorArchitecture processorArchitecture,
                           PreviewSettings previewSettings, ProcessSettings processSettings, ProfileSettings profileSettings,
                           IncrementalLoadTimestampColumnSettings incrementalLoadSettings, AutoSourceLoadDefaults autoSourceLoadDefaults,
                           BclTimeZoneId sourceTimeZoneId, IPipelineRetrySettings retrySettings)
        : this(packageId, DomainObjectId.New(), processorArchitecture, new RelatedSourceTables(Array.Empty<ISourceTable>()), null, null,
               Array.Empty<Diagnostic>(), null, Array.Empty<UserParameter>(), previewSettings, processSettings, incrementalLoadSettings,
               autoSourceLoadDefaults, default, default, settings, profileSettings, new DataSourceCode(string.Empty), null, null, false, false,
               GlobalGenerationId.New(), TablesGenerationId.New(), new Dictionary<string, Guid>(), new Dictionary<VirtualTableId, Guid>(),
               new Dictionary<string, Guid>(), sourceTimeZoneId, false, false, retrySettings.PipelineRetriesEnabled,
               retrySettings.MinutesBetweenRetries, retrySettings.NumberOfRetries, Array.Empty<OAuthTokenId>(), null)
    {
    }

    /// <summary>
    /// Every argument is stored by reference as given, except parameters, which is copied into a
    /// new list, and dataGatewayId, which is wrapped with Maybe.From; no argument is checked for
    /// null.
    /// </summary>
    public DataSourceState(DataSourcePackageId packageId, DomainObjectId id, ProcessorArchitecture processorArchitecture, ISourceTables sourceTables,
                           RefreshSchemaTriggerSummary lastRefreshSourceSchemaSettingSummary, CompositeTestConnectionResult? lastKnownConnectionStatus,
                           IReadOnlyList<Diagnostic> lastKnownDiagnostics, TestConnectionTriggerSummary? lastTestConnectionSettingSummary,
                           IEnumerable<UserParameter> parameters, PreviewSettings previewSettings, ProcessSettings processSettings,
                           IncrementalLoadTimestampColumnSettings incrementalLoadSettings, AutoSourceLoadDefaults autoSourceLoadDefaults,
                           IncrementalLoadType defaultIncrementalType, IncrementalLoadType quickIncrementalType, IDataSourceSettingCollection settings,
                           ProfileSettings profileSettings, DataSourceCode code, DataGatewayId? dataGatewayId, string? dataGatewayName, bool isOffline,
                           bool userDisabled, GlobalGenerationId globalGenerationId, TablesGenerationId tablesGenerationId,
                           IDictionary<string, Guid> keyGenerations, IDictionary<VirtualTableId, Guid> tableKeyGenerations,
                           IDictionary<string, Guid> tablesKeyGenerations, BclTimeZoneId sourceTimeZoneId, bool lastConnectionWasInReadOnlyMode,
                           bool initialSettingsChanged, bool pipelineRetriesEnabled, int minutesBetweenRetries, int numberOfRetries,
                           IReadOnlyList<OAuthTokenId> oAuthTokens, KnownSourceDimensions knownSourceDimensions)
    {
        PackageId = packageId;
        Id = id;
        ProcessorArchitecture = processorArchitecture;
        SourceTables = sourceTables;
        LastRefreshSourceSchemaSettingSummary = lastRefreshSourceSchemaSettingSummary;
        LastKnownConnectionStatus = lastKnownConnectionStatus;
        LastKnownDiagnostics = lastKnownDiagnostics;
        LastTestConnectionSettingSummary = lastTestConnectionSettingSummary;
        // Enumerated once here, so a lazy sequence is read at construction and the caller's
        // collection is never changed by AddParameter or RemoveParameter.
        _parameters = parameters.ToList();
        PreviewSettings = previewSettings;
        ProcessSettings = processSettings;
        IncrementalLoadSettings = incrementalLoadSettings;
        AutoSourceLoadDefaults = autoSourceLoadDefaults;
        DefaultIncrementalType = defaultIncrementalType;
        QuickIncrementalType = quickIncrementalType;
        Settings = settings;
        ProfileSettings = profileSettings;
        Code = code;
        DataGatewayId = Maybe.From(dataGatewayId);
        DataGatewayName = dataGatewayName;
        IsOffline = isOffline;
        UserDisabled = userDisabled;
        GlobalGenerationId = globalGenerationId;
        TablesGenerationId = tablesGenerationId;
        // The three key-generation maps are kept, not copied, and have no setters: they are
        // changed in place, and those changes show in the dictionaries the caller passed.
        KeyGenerations = keyGenerations;
        TableKeyGenerations = tableKeyGenerations;
        TablesKeyGenerations = tablesKeyGenerations;
        SourceTimeZoneId = sourceTimeZoneId;
        LastConnectionWasInReadOnlyMode = lastConnectionWasInReadOnlyMode;
        InitialSettingsChanged = initialSettingsChanged;
        PipelineRetriesEnabled = pipelineRetriesEnabled;
        MinutesBetweenRetries = minutesBetweenRetries;
        NumberOfRetries = numberOfRetries;
        OAuthTokens = oAuthTokens;
        KnownSourceDimensions = knownSourceDimensions;
    }

    public DomainObjectId Id { get; private set; }

    /// <summary>
    /// Only Id changes; PackageId, the generation ids and the key-generation maps keep their
    /// values.
    /// </summary>
    public void RegenerateId() => Id = DomainObjectId.New();

    public DataSourcePackageId PackageId { get; }

    public ProcessorArchitecture ProcessorArchitecture { get; private set; }

    public void SetProcessorArchitecture(ProcessorArchitecture processorArchitecture) => ProcessorArchitecture = processorArchitecture;

    public IncrementalLoadTimestampColumnSettings IncrementalLoadSettings { get; set; }
    public AutoSourceLoadDefaults AutoSourceLoadDefaults { get; set; }
    public IncrementalLoadType DefaultIncrementalType { get; set; }
    public IncrementalLoadType QuickIncrementalType { get; set; }
    public PreviewSettings PreviewSettings { get; set; }
    public ProcessSettings ProcessSettings { get; set; }
    /// <summary>
    /// UpdateSetting never edits this collection: it builds a new one with the same order and
    /// version, swapping each entry whose key matches. E.g. [A=1, B=2] updated with B=5 gives [A=1,
    /// B=5], and a key that is not present gives a copy with the same entries.
    /// </summary>
    public IDataSourceSettingCollection Settings { get; set; }

    /// <summary>
    /// Replaces the setting of the same key; the collection keeps its version.
    /// </summary>
    public void UpdateSetting(IDataSourceSetting setting)
        => Settings = new DataSourceSettingCollection(Settings.Settings.Select(s => s.Key == setting.Key ? setting : s), Settings.Version);

    public bool InitialSettingsChanged { get; set; }
    public DataSourceCode Code { get; set; }
    public string? DataGatewayName { get; set; }
    public ProfileSettings ProfileSettings { get; set; }

    /// <summary>
    /// Replaced only through UpdateSourceTables, which also stores the refresh summary; the summary
    /// alone can still be set through its own setter.
    /// </summary>
    public ISourceTables SourceTables { get; private set; }

    public void UpdateSourceTables(ISourceTables sourceTables, RefreshSchemaTriggerSummary refreshSchemaTriggerSummary)
    {
        SourceTables = sourceTables;
        LastRefreshSourceSchemaSettingSummary = refreshSchemaTriggerSummary;
    }

    public RefreshSchemaTriggerSummary LastRefreshSourceSchemaSettingSummary { get; set; }
    public bool IsOffline { get; set; }
    public bool UserDisabled { get; set; }

    /// <summary>
    /// Diagnostics and the read-only flag are not touched here; they are set through their own
    /// properties.
    /// </summary>
    public void UpdateConnectionStatus(CompositeTestConnectionResult status, TestConnectionTriggerSummary connectionSummary)
    {
        LastKnownConnectionStatus = status;
        LastTestConnectionSettingSummary = connectionSummary;
    }

    public CompositeTestConnectionResult? LastKnownConnectionStatus { get; set; }
    public IReadOnlyList<Diagnostic> LastKnownDiagnostics { get; set; }
    public TestConnectionTriggerSummary? LastTestConnectionSettingSummary { get; set; }
    public bool LastConnectionWasInReadOnlyMode { get; set; }

    /// <summary>
    /// Resets id and name together; the DataGatewayId setter alone would leave the old name.
    /// </summary>
    public void ClearDataGateway()
    {
        DataGatewayId = Maybe.None<DataGatewayId>();
        DataGatewayName = null;
    }

    public void SetDataGateway(DataGatewayId gatewayId, string gatewayName)
    {
        DataGatewayId = Maybe.From(gatewayId);
        DataGatewayName = gatewayName;
    }

    /// <summary>
    /// Public setter: assigning here skips DataGatewayName, which SetDataGateway and
    /// ClearDataGateway keep in step.
    /// </summary>
    public Maybe<DataGatewayId> DataGatewayId { get; set; }
    public GlobalGenerationId GlobalGenerationId { get; set; }
    public TablesGenerationId TablesGenerationId { get; set; }
    public IDictionary<string, Guid> KeyGenerations { get; }
    public IDictionary<VirtualTableId, Guid> TableKeyGenerations { get; }
    public IDictionary<string, Guid> TablesKeyGenerations { get; }
    public BclTimeZoneId SourceTimeZoneId { get; set; }

    /// <summary>
    /// The live list: a reference read earlier sees later AddParameter and RemoveParameter calls.
    /// </summary>
    public IReadOnlyList<UserParameter> UserParameters => _parameters;

    /// <summary>
    /// No duplicate check: the same parameter, or two with the same id, can be added.
    /// </summary>
    public void AddParameter(UserParameter userParameter) => _parameters.Add(userParameter);

    /// <summary>
    /// Removes every parameter whose id, cast to Guid, equals parameterId; e.g. two entries with id
    /// X both go, and an unknown id removes nothing.
    /// </summary>
    public void RemoveParameter(Guid parameterId) => _parameters.RemoveAll(p => ((Guid)p.Id) == parameterId);

    public bool PipelineRetriesEnabled { get; set; }
    /// <summary>
    /// Any int is accepted for both; no range is enforced here.
    /// </summary>
    public int MinutesBetweenRetries { get; set; }
    public int NumberOfRetries { get; set; }
    public IReadOnlyList<OAuthTokenId> OAuthTokens { get; set; }
    public KnownSourceDimensions KnownSourceDimensions { get; set; }
}
