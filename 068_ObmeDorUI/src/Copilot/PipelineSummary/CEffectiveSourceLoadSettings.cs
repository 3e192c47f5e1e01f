/*
 * Record composing a source's load settings: optional timestamp, partition and active-range parts,
 * plus delete-handling and loading strategies.
 */
using System.Diagnostics.CodeAnalysis;

using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CEffectiveSourceLoadSettings
{
    /// <summary>
    /// A class, so record equality compares this member by reference.
    /// </summary>
    public CIncrementalTimestampSettings? TimestampSettings { get; init; }
    public CPartitionConfiguration? PartitionSettings { get; init; }

    [SerializeDefaultValue]
    public DeleteHandlingStrategy DeleteHandling { get; init; }

    [SerializeDefaultValue]
    public DataLoadingStrategy DataLoading { get; init; }
    public CActiveRange? ActiveRange { get; init; }
}
