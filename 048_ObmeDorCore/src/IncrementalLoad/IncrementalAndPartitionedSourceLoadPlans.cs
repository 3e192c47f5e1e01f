/*
 * Four immutable positional records each implement both ISourceLoadPlan and
 * ISourceMaterializationPlan and carry the values for one way of loading a source: full with
 * partitions, incremental by timestamp, incremental with delete tracking, or partitioned only.
 * They hold no logic and compare by value.
 */
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad;

public record FullLoadWithPartitionSourceLoadPlan(
	IFullLoadReason Reason,
	PartitionConfiguration PartitionConfiguration
) :
	ISourceLoadPlan,
	ISourceMaterializationPlan
{
}

public record IncrementalSourceLoadPlan(
	IncrementalTimestamp IncrementalTimestamp,
	IncrementalLoadTimestampColumnSettings TimestampColumnSettings,
	ActiveRange ActiveRange
) :
	ISourceLoadPlan,
	ISourceMaterializationPlan
{
}

/// <summary>
/// Same fields as IncrementalSourceLoadPlan, plus DeletesTrackingTimestamp.
/// </summary>
public record IncrementalWithDeletesSourceLoadPlan(
	IncrementalTimestamp IncrementalTimestamp,
	WarehouseTimeStamp DeletesTrackingTimestamp,
	IncrementalLoadTimestampColumnSettings TimestampColumnSettings,
	ActiveRange ActiveRange
) :
	ISourceLoadPlan,
	ISourceMaterializationPlan
{
}

public record PartitionedSourceLoadPlan(
	PartitionConfiguration PartitionConfiguration
) :
	ISourceLoadPlan,
	ISourceMaterializationPlan
{
}
