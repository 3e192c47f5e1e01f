using System;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// A pipeline in the model tools' list: which resource and pipeline it is, and whether it is a dimension or a
/// measure group.
/// </summary>
public record CPipelineSummary
{
    public Guid ResourceId { get; init; }
    public DomainObjectId PipelineId { get; init; } = DomainObjectId.Empty;
    public string Name { get; init; } = string.Empty;
    public string? Description { get; init; }
    public bool IsDimension { get; init; }
    public bool IsMeasureGroup { get; init; }
}

/// <summary>
/// The source columns a pipeline's loader is to select, by column id.
/// </summary>
public record CSourceColumnSelection
{
    public string[] SelectedColumnIds { get; init; } = [];
}
