/*
 * Turns a pipeline's view dependencies into a chain of view nodes and returns the last one.
 * Results are cached per pipeline id for the lifetime of the builder. Each node depends on the
 * node before it in the same pipeline. It also depends on the final view nodes of the pipelines it
 * references, but only those that materialize as View or TrackChanges. Pipelines that materialize
 * as a Table contribute nothing. The dependency sequences are lazy, so referenced pipelines are
 * only built when a node's Dependencies is enumerated.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class PipelineWarehouseViewsBuilder : IPipelineWarehouseViewsBuilder
    {
        private readonly IPipelineViewsProvider _pipelineViewsProvider;
        /// <summary>
        /// This is keyed by pipeline id. It holds each pipeline's whole node chain, so later
        /// requests for the same pipeline reuse the same node objects.
        /// </summary>
        private readonly ConcurrentDictionary<DomainObjectId, IReadOnlyList<PipelineWarehouseViewNode>> _pipelineWarehouseViews;

        public PipelineWarehouseViewsBuilder(IPipelineViewsProvider pipelineViewsProvider)
        {
            _pipelineViewsProvider = pipelineViewsProvider;
            _pipelineWarehouseViews = new ConcurrentDictionary<DomainObjectId, IReadOnlyList<PipelineWarehouseViewNode>>();
        }

        public PipelineWarehouseViewNode BuildFinalWarehouseViewNode(IPipeline pipeline) =>
            _pipelineWarehouseViews.GetOrAdd(pipeline.Id, _ => InnerBuild(pipeline).ToList()).LastOrDefault();

        private IEnumerable<PipelineWarehouseViewNode> InnerBuild(IPipeline pipeline)
        {
            PipelineWarehouseViewNode? innerViewNode = null;
            foreach (var viewDependency in _pipelineViewsProvider.GetPipelineViewDependencies(pipeline))
            {
                // Duplicate references are removed before resolving. Table-materialized pipelines
                // map to null and are dropped, and the query stays lazy inside the node.
                var dependencies = viewDependency.PipelineReferences.Distinct().ResolveValid().Select(GetFinalWarehouseViewNodeForDependency)
                    .NotNull();
                // Chaining example: for views L, S, F, node S depends on L and node F depends on
                // S. F is the node returned by BuildFinalWarehouseViewNode.
                var newViewNode = new PipelineWarehouseViewNode(innerViewNode == null ? dependencies : dependencies.Append(innerViewNode));
                yield return newViewNode;
                innerViewNode = newViewNode;
            }
        }

        private PipelineWarehouseViewNode GetFinalWarehouseViewNodeForDependency(IPipeline pipelineDependency)
        {
            switch (pipelineDependency.GetDerivedMaterializationMode())
            {
                case WarehouseMaterializationMode.Table:
                    // A table already stores its data, so no upstream view node is needed for it.
                    return null;
                case WarehouseMaterializationMode.View:
                    return BuildFinalWarehouseViewNode(pipelineDependency);
                case WarehouseMaterializationMode.TrackChanges:
                    return BuildFinalWarehouseViewNode(pipelineDependency);
                default:
                    throw new ArgumentOutOfRangeException(nameof(pipelineDependency.GetDerivedMaterializationMode));
            }
        }
    }
}
