/*
 * Init-only record of partition settings: column, active partition count, size, period,
 * empty-partition threshold for bulk loads, and start of year.
 */
using System.Diagnostics.CodeAnalysis;

using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CPartitionConfiguration
{
    public string PartitionColumnName { get; init; } = string.Empty;
    /// <summary>
    /// Only member absent from CBulkPartitionConfiguration; zero when not initialized.
    /// </summary>
    public int ActivePartitions { get; init; }
    public int PartitionSize { get; init; }

    [SerializeDefaultValue]
    public PartitionPeriod PartitionPeriod { get; init; }
    public int BulkLoadEmptyPartitionThreshold { get; init; }

    [SerializeDefaultValue]
    public PartitioningStartOfYear StartOfYear { get; init; }
}
