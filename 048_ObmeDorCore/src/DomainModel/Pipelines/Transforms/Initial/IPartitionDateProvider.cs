/*
 * Declares how partition definitions are derived from a partition configuration and a timestamp,
 * including the first historic partition.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public interface IPartitionDateProvider
    {
        IReadOnlyList<PartitionDefinition> CalculatePartitions(PartitionConfiguration partitionConfiguration, DateTime timestamp);
        PartitionDefinition CalculateFirstHistoricPartition(PartitionConfiguration partitionConfiguration, DateTime timestamp);
        /// <summary>
        /// Uses an existing definition instead of a timestamp, so repeated calls can step backward
        /// one partition at a time.
        /// </summary>
        PartitionDefinition CalculatePrecedingPartition(PartitionConfiguration configuration, PartitionDefinition definition);
    }
}
