/*
 * Holds the result of a merge that passed validation: the pipeline that receives the data, the
 * columns merged on and mapped, and each additional pipeline with its model and its column maps in
 * both directions.
 */
namespace ObmeDor.Core.DomainModel
{
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using Pelvazo.Collections;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.Relational;

    public class ValidatedMerge
    {
        public ValidatedMerge(IPipeline targetPipeline, IReadOnlyList<IColumn> mergeColumns, IReadOnlyList<IColumn> mapColumns, IReadOnlyList<(IReadOnlyModel Model, IPipeline pipeline, ImmutableDictionary<IColumn, IColumn> upstreamToDownstreamMap, ImmutableDictionary<IColumn, IColumn> downstreamToUpstreamMap)> additionalPipelines)
        {
            TargetPipeline = targetPipeline;
            MergeColumns = mergeColumns;
            MapColumns = mapColumns;
            AdditionalPipelines = additionalPipelines;
        }

        public IPipeline TargetPipeline { get; }

        public IReadOnlyList<IColumn> MergeColumns { get; }
        public IReadOnlyList<IColumn> MapColumns { get; }

        /// <summary>
        /// True when MergeColumns holds no columns; any merge column makes this false.
        /// </summary>
        public bool IsUnionAll => MergeColumns.None();
        /// <summary>
        /// Each entry pairs an additional pipeline with its model and two column maps, upstream to
        /// downstream and back. This class stores them as given and does not check them against
        /// each other.
        /// </summary>
        public IReadOnlyList<(IReadOnlyModel Model, IPipeline pipeline, ImmutableDictionary<IColumn, IColumn> upstreamToDownstreamMap, ImmutableDictionary<IColumn, IColumn> downstreamToUpstreamMap)> AdditionalPipelines { get; }
    }
}
