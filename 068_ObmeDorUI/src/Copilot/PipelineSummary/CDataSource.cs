/*
 * Records mirror a data source for the assistant, with init-only properties, so a changed copy is
 * made with a with expression. Nested settings default to new instances and lists to empty arrays,
 * which keeps them non-null when a field is left out.
 */
using System;
using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.Core.Actions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;

namespace ObmeDor.UI.Copilot.PipelineSummary;

// A data source as handed to and taken back from the assistant (DataSourceSerializer builds and applies it), and the
// short forms the model tools list; members as they use them.

public record CDataSourceSummary
{
    /// <summary>
    /// CDataSourceSummary is the short form: the resource, its package and its display text,
    /// without any settings.
    /// </summary>
    public Guid ResourceId { get; init; }
    public string Name { get; init; } = string.Empty;
    public DataSourcePackageId PackageId { get; init; }
    public string? Description { get; init; }
}

/// <summary>
/// The full form, with the summary's fields plus the code, state flags, gateway, time zone, the
/// settings groups and the connection test results.
/// </summary>
public record CDataSource
{
    public Guid ResourceId { get; init; }
    /// <summary>
    /// Marked as an object id for serialization; defaults to DomainObjectId.Empty until set.
    /// </summary>
    [ObjectId] public DomainObjectId DataSourceId { get; init; } = DomainObjectId.Empty;
    public string Name { get; init; } = string.Empty;
    public string? Description { get; init; }
    public string DataSourceCode { get; init; } = string.Empty;
    public DataSourcePackageId PackageId { get; init; }
    public bool IsAdditionalDataSource { get; init; }
    public bool IsOffline { get; init; }
    public bool UserDisabled { get; init; }
    public string? DataGatewayName { get; init; }
    /// <summary>
    /// Empty, not null, when unset.
    /// </summary>
    public string SourceTimeZoneId { get; init; } = string.Empty;
    /// <summary>
    /// Each settings group starts as a new instance, so a caller can read its fields without a null
    /// check.
    /// </summary>
    public CDataSourceProcessSettings ProcessSettings { get; init; } = new();
    public CDataSourceRetrySettings RetrySettings { get; init; } = new();
    public CDataSourceDefaultPipelineIncrementalSettings DefaultPipelineIncrementalSettings { get; init; } = new();
    public CDataSourcePreviewSettings PreviewSettings { get; init; } = new();
    public CDataSourceProfileSettings ProfileSettings { get; init; } = new();
    /// <summary>
    /// Not initialized, so it takes the enum's default value.
    /// </summary>
    public ProcessorArchitecture ProcessorArchitecture { get; init; }
    /// <summary>
    /// Connection settings and user parameters default to empty arrays, never null.
    /// </summary>
    public CDataSourceConnectionSetting[] Settings { get; init; } = [];
    public CUserParameter[] Parameters { get; init; } = [];
    /// <summary>The last connection test's results; null when the source was never tested.</summary>
    public CDataSourceConnectionResult[]? ConnectionStatus { get; init; }
}

public record CDataSourceProcessSettings
{
    public int MaxParallelMaterializeSource { get; init; }
}

public record CDataSourceRetrySettings
{
    public bool Enabled { get; init; }
    public int MinutesBetweenRetries { get; init; }
    public int NumberOfRetries { get; init; }
}

public record CDataSourceDefaultPipelineIncrementalSettings
{
    public IncrementalLoadType DefaultIncrementalType { get; init; }
    public IncrementalLoadType QuickIncrementalType { get; init; }
    public string? TimestampColumnName { get; init; }
    public TimestampComparisonOperator TimestampComparisonOperator { get; init; }
    public string? TimestampLastValueExpression { get; init; }
    public string? AutoCreatedTimestampColumn { get; init; }
    public string? AutoModifiedTimestampColumn { get; init; }
}

public record CDataSourcePreviewSettings
{
    public int NumberOfRows { get; init; }
}

public record CDataSourceProfileSettings
{
    public bool DetectDataRelationships { get; init; }
    public bool ProfileAdditionalSources { get; init; }
}

/// <summary>
/// One connection setting; a sensitive one (a password, a key) carries no value and is never written back.
/// </summary>
public record CDataSourceConnectionSetting
{
    public string Key { get; init; } = string.Empty;
    public string? Value { get; init; }
    public bool IsSensitive { get; init; }
}

public record CDataSourceConnectionResult
{
    public string Key { get; init; } = string.Empty;
    /// <summary>
    /// The test status for this key as an ActionResultType; Message is null when the test gave
    /// none.
    /// </summary>
    public ActionResultType Status { get; init; }
    public string? Message { get; init; }
}
