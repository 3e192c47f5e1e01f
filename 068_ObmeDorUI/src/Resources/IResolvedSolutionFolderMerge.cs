using System.Collections.Generic;
using System.Collections.Immutable;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Resources
{
    public interface IResolvedSolutionFolderMerge
    {
        (IModelResourceBase, IModellerResource<IPipelineState>) MergeTarget { get; }

        /// <summary>
        /// Column id and display name pairs used to match rows in the merge.
        /// </summary>
        IReadOnlyList<(ColumnId, DisplayName)> MatchColumns { get; }
        /// <summary>
        /// Column id and display name pairs that get mapped in the merge.
        /// </summary>
        IReadOnlyList<(ColumnId, DisplayName)> MapColumns { get;}
        /// <summary>
        /// Each entry pairs a published model and pipeline with two column maps, each keyed by
        /// column id and giving the target column id and display name.
        /// </summary>
        IReadOnlyList<(PublishedModelResource, PublishedPipelineResource, ImmutableDictionary<ColumnId, (ColumnId, DisplayName)>, ImmutableDictionary<ColumnId, (ColumnId, DisplayName)>)> AdditionalPipelines { get; }
    }
}
