/*
 * Decides whether a pipeline will enforce uniqueness of its rows, deferring to an injected
 * incremental-merge judge when a materialization mode is set.
 */
using System.Linq;
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Pipelines
{
  [SingleInstance(As = new[] { typeof(IPipelineEnforcesUniquenessJudge) })]
  public class PipelineEnforcesUniquenessJudge : IPipelineEnforcesUniquenessJudge
  {
    private readonly IPipelinePerformsWarehouseIncrementalMergeJudge _pipelinePerformsWarehouseIncrementalMergeJudge;

    public PipelineEnforcesUniquenessJudge(IPipelinePerformsWarehouseIncrementalMergeJudge pipelinePerformsWarehouseIncrementalMergeJudge)
    {
      _pipelinePerformsWarehouseIncrementalMergeJudge = pipelinePerformsWarehouseIncrementalMergeJudge;
    }

    public bool WillEnforceUniqueness(IPipeline pipeline)
    {
      // With a non-default materialization mode, either the explicit flag or an incremental merge
      // forces uniqueness; otherwise any declared key does.
      if (pipeline.MaterializationMode != default)
      {
        return pipeline.EnforceUniqueness.Value
          || _pipelinePerformsWarehouseIncrementalMergeJudge.PerformsWarehouseIncrementalMerge(pipeline);
      }

      return pipeline.Keys.Any();
    }
  }
}
