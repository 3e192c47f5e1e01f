using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// The relationships a pipeline holds to the pipelines whose keys it refers to.
/// </summary>
public record CRelationships
{
    public CSemanticRelationship[] SemanticRelationships { get; init; } = [];
    public CFlexibleRelationship[] FlexibleRelationships { get; init; } = [];
}

/// <summary>
/// A relationship joining foreign-key columns to the primary-key pipeline's columns.
/// </summary>
public record CSemanticRelationship
{
    public RelationshipId Id { get; init; }
    public string? Name { get; init; }
    public string Description { get; init; } = string.Empty;
    public bool IsDefaultRelationship { get; init; }
    public DomainObjectId? PrimaryKeyPipelineId { get; init; }
    public CRelationshipColumnMapping[] Mappings { get; init; } = [];
    public RelationshipOrigin Origin { get; init; }
}

public record CRelationshipColumnMapping
{
    public string? ForeignKeyColumnId { get; init; }
    public string? PrimaryKeyColumnId { get; init; }
}

/// <summary>
/// A relationship given by a join condition rather than column mappings.
/// </summary>
public record CFlexibleRelationship
{
    public RelationshipId Id { get; init; }
    public string? Name { get; init; }
    public string Description { get; init; } = string.Empty;
    public bool IsDefaultRelationship { get; init; }
    public DomainObjectId? PrimaryKeyPipelineId { get; init; }
    public string JoinCondition { get; init; } = string.Empty;
    public RelationshipOrigin Origin { get; init; }
}
