/*
 * Partitioning options for bulk incremental loading. They hold an active flag, the partition
 * column, size and period, an empty-partition threshold and the start of year.
 */
namespace ObmeDor.SerializationModel
{
    public class SBulkIncrementalPartitionConfiguration
    {
        public bool Active { get; set; }
        public string? PartitionColumnName { get; set; }
        public int PartitionSize { get; set; }
        public SPartitionPeriod PartitionPeriod { get; set; }

        public int BulkLoadEmptyPartitionThreshold { get; set; }
        public SPartitioningStartOfYear StartOfYear { get; set; }
    }
}
