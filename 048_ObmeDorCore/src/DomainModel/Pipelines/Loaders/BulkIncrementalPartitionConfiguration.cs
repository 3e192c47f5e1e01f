/*
 * Settings for splitting a bulk incremental load into partitions, which can be converted to a
 * general partition configuration.
 */
using System;
using JetBrains.Annotations;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public record BulkIncrementalPartitionConfiguration(
	bool Enabled,
	[MemberOfHashIdentifyingUserEntity]string PartitionColumnName,
	int PartitionSize,
	PartitionPeriod PartitionPeriod,
	int BulkLoadEmptyPartitionThreshold,
	PartitioningStartOfYear StartOfYear)
{
	/// <summary>
	/// A disabled fallback with no column, monthly partitions of size 1, a threshold of 1 and years
	/// starting in January, built anew on each access.
	/// </summary>
	public static BulkIncrementalPartitionConfiguration Default => new(
		Enabled: false,
		PartitionColumnName: String.Empty,
		PartitionSize: 1,
		PartitionPeriod: PartitionPeriod.Month,
		BulkLoadEmptyPartitionThreshold: 1,
		StartOfYear: PartitioningStartOfYear.January);

	public PartitionConfiguration ToPartitionConfiguration()
	{
		// The fixed values 0 and 1 fill the second and third arguments, and PartitionSize is not
		// passed on.
		return new PartitionConfiguration(PartitionColumnName, 0, 1, PartitionPeriod, BulkLoadEmptyPartitionThreshold,
			StartOfYear);
	}
}
