/*
 * Builds a step iterator: either over the whole pipeline or over the steps after a given step.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  internal class StepIteratorFactory : IStepIteratorFactory
  {
    private readonly IPipeline pipeline;

    public StepIteratorFactory(IPipeline pipeline)
    {
      this.pipeline = pipeline;
    }

    public IStepIterator CreateStepIterator(Guid previousStepId)
    {
      // Guid.Empty means there is no previous step, so iteration covers every step; any other id
      // is looked up in the pipeline.
      return previousStepId == Guid.Empty
        ? (IStepIterator)new PipelineStepIterator(pipeline)
        : new StepsAfterStepIterator(pipeline, pipeline[previousStepId]);
    }
  }
}
