/*
 * Computes partition definitions from a partition configuration: the list of partitions for a
 * timestamp, the first historic partition, and the partition preceding a given one.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IPartitionDateProvider
{
    IReadOnlyList<PartitionDefinition> CalculatePartitions(PartitionConfiguration partitionConfiguration, DateTime timestamp);

    PartitionDefinition CalculateFirstHistoricPartition(PartitionConfiguration partitionConfiguration, DateTime timestamp);

    PartitionDefinition CalculatePrecedingPartition(PartitionConfiguration configuration,
        PartitionDefinition definition);
}
