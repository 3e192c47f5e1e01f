/*
 * Abstract base for loaders reading from a data source. It holds partition settings, a bulk
 * incremental partition configuration and auto-load settings.
 */
using Newtonsoft.Json;

namespace ObmeDor.SerializationModel
{
    public abstract class SFromDataSourceLoader : SLoader
    {
        /// <summary>
        /// These fields mirror SBulkIncrementalPartitionConfiguration, with an ActivePartitions
        /// count in place of its Active flag.
        /// </summary>
        public string? PartitionColumnName { get; set; }
        public int ActivePartitions { get; set; }
        public int PartitionSize { get; set; }
        public SPartitionPeriod PartitionPeriod { get; set; }
        public int BulkLoadEmptyPartitionThreshold { get; set; }
        public SPartitioningStartOfYear StartOfYear { get; set; }

        public SBulkIncrementalPartitionConfiguration BulkIncrementalPartitionConfiguration { get; set; }
        public SAutoLoadSettings AutoLoadSettings { get; set; }
    }
}
