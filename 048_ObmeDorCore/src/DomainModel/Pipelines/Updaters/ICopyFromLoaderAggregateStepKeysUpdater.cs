/*
 * Declares updating a pipeline's keys with respect to a given aggregate step.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ICopyFromLoaderAggregateStepKeysUpdater
{
    void UpdatePipelineKeys(IPipeline pipeline, IAggregateStep step);
}
