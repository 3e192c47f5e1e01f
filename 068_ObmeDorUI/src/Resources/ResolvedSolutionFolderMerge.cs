/*
 * Holds one resolved merge as read-only data. It records the primary model and pipeline the merge
 * targets, the match and map column lists, and each additional published pipeline with its column
 * and measure dictionaries. TModelResource keeps the concrete primary model type for callers. The
 * explicit interface property returns the same pair typed as IModelResourceBase, which the type
 * constraint allows.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Resources
{
	public class ResolvedSolutionFolderMerge<TModelResource> : IResolvedSolutionFolderMerge where TModelResource : IModelResourceBase
	{
		public ResolvedSolutionFolderMerge(
			(TModelResource primaryModel, IModellerResource<IPipelineState> primaryPipeline) mergeTarget,
			IReadOnlyList<(ColumnId columnId, DisplayName displayName)> matchColumns,
			IReadOnlyList<(ColumnId columnId, DisplayName displayName)> mapColumns,
			IReadOnlyList<(
				PublishedModelResource publishedModel,
				PublishedPipelineResource publishedPipeline,
				ImmutableDictionary<ColumnId, (ColumnId columnId, DisplayName displayName)> columns,
				ImmutableDictionary<ColumnId, (ColumnId columnId, DisplayName displayName)> measures)>
				additionalPipelines)
		{
			MergeTarget = mergeTarget;
			MatchColumns = matchColumns;
			MapColumns = mapColumns;
			AdditionalPipelines = additionalPipelines;
		}

		/// <summary>
		/// The tuple names differ from the constructor's, but tuple names do not affect assignment,
		/// so the stored pair is exactly what was passed.
		/// </summary>
		public (TModelResource primaryModelResource, IModellerResource<IPipelineState> primaryPipeline) MergeTarget { get; }

		(IModelResourceBase primaryModelResource, IModellerResource<IPipelineState> primaryPipeline) IResolvedSolutionFolderMerge.MergeTarget =>
			MergeTarget;

		public IReadOnlyList<(ColumnId columnId, DisplayName displayName)> MatchColumns { get; }

		public IReadOnlyList<(ColumnId columnId, DisplayName displayName)> MapColumns { get; }

		/// <summary>
		/// Each entry pairs a published model and pipeline with two immutable dictionaries keyed by
		/// ColumnId. The dictionaries cannot change later, but the list itself is stored as passed.
		/// </summary>
		public IReadOnlyList<(
			PublishedModelResource publishedModel,
			PublishedPipelineResource publishedPipeline,
			ImmutableDictionary<ColumnId, (ColumnId columnId, DisplayName displayName)> columns,
			ImmutableDictionary<ColumnId, (ColumnId columnId, DisplayName displayName)> measures)>
			AdditionalPipelines { get; }
	}
}
