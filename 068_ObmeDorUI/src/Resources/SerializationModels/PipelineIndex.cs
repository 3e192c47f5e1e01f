using GarmeFen.Core.Resources.SerializationModels;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines;
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.SerializationModels;

/// <summary>
/// Represents an index on a pipeline table used for query optimization
/// </summary>
public record PipelineIndex
{
    /// <summary>
    /// Unlike Hierarchy, Id is optional and falls back to an id built from an empty string when not
    /// set.
    /// </summary>
    public PipelineIndexId Id { get; init; } = new(string.Empty);

    public string Name { get; init; } = string.Empty;

    public string Description { get; init; } = string.Empty;

    /// <summary>
    /// No initializer, so an unset Type takes the enum's zero value.
    /// </summary>
    public PipelineIndexType Type { get; init; }

    public bool Enabled { get; init; } = true;

    /// <summary>
    /// Whether the index enforces uniqueness
    /// </summary>
    public bool IsUnique { get; init; } = false;

    /// <summary>
    /// The columns included in the index, in index key order.
    /// </summary>
    public IReadOnlyList<ColumnId> Columns { get; init; } = [];
}
