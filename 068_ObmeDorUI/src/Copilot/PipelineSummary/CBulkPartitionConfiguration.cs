/*
 * Init-only record of bulk-load partition settings; it carries the same members as
 * CPartitionConfiguration except ActivePartitions.
 */
using System.Diagnostics.CodeAnalysis;

using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CBulkPartitionConfiguration
{
    /// <summary>
    /// Defaults to empty rather than null when no initializer sets it.
    /// </summary>
    public string PartitionColumnName { get; init; } = string.Empty;
    public int PartitionSize { get; init; }

    [SerializeDefaultValue]
    public PartitionPeriod PartitionPeriod { get; init; }
    public int BulkLoadEmptyPartitionThreshold { get; init; }

    [SerializeDefaultValue]
    public PartitioningStartOfYear StartOfYear { get; init; }
}
