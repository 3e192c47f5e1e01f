/*
 * Exposes a resolved solution-folder merge as read-only data: a target model resource with its
 * pipeline, match and map column lists, and additional published pipelines.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Resources
{
    public interface IResolvedSolutionFolderMerge
    {
        (IModelResourceBase primaryModelResource, IModellerResource<IPipelineState> primaryPipeline) MergeTarget { get; }

        IReadOnlyList<(ColumnId columnId, DisplayName displayName)> MatchColumns { get; }
        IReadOnlyList<(ColumnId columnId, DisplayName displayName)> MapColumns { get;}
        /// <summary>
        /// Each additional entry keys its columns and measures by ColumnId, and each value pairs a
        /// column id with a display name.
        /// </summary>
        IReadOnlyList<(PublishedModelResource publishedModel, PublishedPipelineResource publishedPipeline, ImmutableDictionary<ColumnId, (ColumnId columnId, DisplayName displayName)> columns, ImmutableDictionary<ColumnId, (ColumnId columnId, DisplayName displayName)> measures)> AdditionalPipelines { get; }
    }
}
