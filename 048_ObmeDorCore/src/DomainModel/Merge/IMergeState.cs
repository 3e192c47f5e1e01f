using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Merge
{
using System.Collections.Generic;

using JetBrains.Annotations;

using Pelvazo.Collections;

[PublicAPI]
public interface IMergeState
{
    /// <summary>
    /// The base pipeline whose column ids key the mappings of each additional pipeline.
    /// </summary>
    IModelPipelineReferenceState MergeTarget { get; }

    IReadOnlyList<(ColumnId ColumnId, DisplayName DisplayName)> MatchColumns { get; }

    IReadOnlyList<(ColumnId ColumnId, DisplayName DisplayName)> MappedColumns { get; }

    /// <summary>
    ///   Specifies additional pipelines that must be merged into the target pipeline, based on the match and mapped columns. If match columns are empty, a union all must be performed instead of a
    ///   merge/join operation.
    /// </summary>
    IReadOnlyList<IAdditionalPipeline> AdditionalPipelines { get; }
}

public static class MergeStateExtensions
{
    /// <summary>
    /// Empty match columns means no join key, so the merge is a union all instead of a join.
    /// </summary>
    public static bool IsUnionAll(this IMergeState mergeState) => mergeState.MatchColumns.None();
}
}
