/*
 * Declares a cleanup pass over an aggregate step's keys within a pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IAggregateStepKeysCleaner
{
    void Cleanup(IPipeline pipeline, IAggregateStep step);
}
