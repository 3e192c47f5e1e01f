/*
 * Immutable record that carries a loader's partitioning settings, plus a ready-made default.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	public record PartitionConfiguration( string PartitionColumnName,
		int ActivePartitions,
		int PartitionSize,
		PartitionPeriod PartitionPeriod,
		int BulkLoadEmptyPartitionThreshold,
		PartitioningStartOfYear StartOfYear )
	{
		/// <summary>
		/// Because this is an expression-bodied property, each read builds a new instance; its
		/// partition column name is empty.
		/// </summary>
		public static PartitionConfiguration Default =>
			new PartitionConfiguration( string.Empty, 4, 1, PartitionPeriod.Month, 1, StartOfYear: PartitioningStartOfYear.January );
	}
}
