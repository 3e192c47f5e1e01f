/*
 * Declares updating an aggregate step's keys for an AggregationTemplate. The caller passes in the
 * IAggregationUpdater with each call instead of leaving it to the implementation.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface IAggregateStepKeysUpdater
    {
        void UpdateKeys(IPipeline pipeline, IAggregateStep step, AggregationTemplate template, IAggregationUpdater aggregationUpdater);
    }
}
