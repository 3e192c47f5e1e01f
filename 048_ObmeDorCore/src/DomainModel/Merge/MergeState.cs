/*
 * Immutable holder for one merge: the target pipeline reference, the match and mapped column lists
 * and the additional pipelines to combine with it. An empty MatchColumns list makes IsUnionAll
 * true, which selects a union all instead of a join.
 */
namespace ObmeDor.Core.DomainModel.Merge
{
using System.Collections.Generic;
using System.Collections.Immutable;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

public class MergeState : IMergeState
{
    /// <summary>
    /// The argument order differs from the property order: additional pipelines come second, before
    /// the match and mapped columns.
    /// </summary>
    public MergeState(IModelPipelineReferenceState mergeTarget, IReadOnlyList<IAdditionalPipeline> additionalPipelines, IReadOnlyList<(ColumnId ColumnId, DisplayName DisplayName)> matchColumns,
        IReadOnlyList<(ColumnId ColumnId, DisplayName DisplayName)> mappedColumns)
    {
        MergeTarget = mergeTarget;
        MatchColumns = matchColumns;
        MappedColumns = mappedColumns;
        AdditionalPipelines = additionalPipelines;
    }

    /// <inheritdoc />
    public IModelPipelineReferenceState MergeTarget { get; }

    /// <inheritdoc />
    public IReadOnlyList<(ColumnId ColumnId, DisplayName DisplayName)> MatchColumns { get; }

    /// <inheritdoc />
    public IReadOnlyList<(ColumnId ColumnId, DisplayName DisplayName)> MappedColumns { get; }

    /// <inheritdoc />
    public IReadOnlyList<IAdditionalPipeline> AdditionalPipelines { get; }
}
}
