using System.Text.Json.Serialization;
using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.IncrementalLoad.Auto;

namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// Configured pipeline settings. CEffectiveWarehouseSettings holds the values after inheritance is
/// resolved.
/// </summary>
public record CWarehouseSettings()
{
	[SerializeDefaultValue]
	public PipelineMaterializationMode MaterializationMode { get; init; }
	/// <summary>
	/// Nullable here but not in the effective settings, so an unset value stays distinct from
	/// false.
	/// </summary>
	public bool? SynchronizeDeletes { get; init; }
	public bool EnforceUniqueness { get; init; }
	public bool PerformWarehouseIncrementalLoad { get; init; }
	public string[]? WarehouseKeys { get; init; }
	public string[]? StagingKeys { get; init; }
}

/// <summary>
/// Resolved/effective warehouse settings for the pipeline after accounting for inheritance from the data source
/// (e.g. the materialization mode).
/// </summary>
public record CEffectiveWarehouseSettings()
{
	[SerializeDefaultValue]
	public WarehouseMaterializationMode MaterializationMode { get; init; }
	public bool EnforceUniqueness { get; init; }
	public bool PerformWarehouseIncrementalLoad { get; init; }
	public bool SynchronizeDeletes { get; init; }
}

/// <summary>
/// Resolved source (incremental/partitioning) load settings for the pipeline.
/// The "loadType" discriminator dictates the type of the inheriting settings object so a single
/// discriminated-union style payload covers Auto, Incremental, FullRefresh, Partitioned and OneTime loads.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "loadType", IgnoreUnrecognizedTypeDiscriminators = true)]
[JsonDerivedType(typeof(CAutoSourceLoad), "auto")]
[JsonDerivedType(typeof(CIncrementalSourceLoad), "incremental")]
[JsonDerivedType(typeof(CFullRefreshSourceLoad), "full refresh")]
[JsonDerivedType(typeof(CPartitionedSourceLoad), "partitioned")]
[JsonDerivedType(typeof(COneTimeSourceLoad), "one time")]
public abstract record CSourceIncrementalSettings()
{
}

/// <summary>
/// Written with loadType "auto". Any new subtype needs its own JsonDerivedType on the base, or
/// serialising it through the base type fails. The discriminator strings, including "full refresh"
/// and "one time", are part of the payload, so renaming one changes it.
/// </summary>
public record CAutoSourceLoad() : CSourceIncrementalSettings()
{
	public string? CreatedDateColumnName { get; init; }
	public string? ModifiedDateColumnName { get; init; }
	public bool HasDeletes { get; init; }
	[SerializeDefaultValue]
	public ActiveDataRange ActiveDataRange { get; init; }
}

public record CIncrementalSourceLoad() : CSourceIncrementalSettings()
{
	public bool InheritFromDataSource { get; init; }
	public CIncrementalTimestampSettings? TimestampSettings { get; init; }
	/// <summary>
	/// Set independently of BulkPartitionSettings, so neither implies the other.
	/// </summary>
	public bool BulkPartitioningEnabled { get; init; }
	public CBulkPartitionConfiguration? BulkPartitionSettings { get; init; }
}

public record CPartitionedSourceLoad() : CSourceIncrementalSettings()
{
	public CPartitionConfiguration? PartitionSettings { get; init; }
}
