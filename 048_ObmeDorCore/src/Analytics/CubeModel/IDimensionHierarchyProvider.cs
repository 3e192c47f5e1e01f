/*
 * Returns a pipeline's hierarchy analytics, worked out from the pipeline together with its table
 * schema.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.Analytics.CubeModel;

public interface IDimensionHierarchyProvider
{
  IReadOnlyList<IHierarchyAnalytics> GetHierarchies(
    IPipeline pipeline,
    IPipelineTableSchema pipelineSchema);
}
