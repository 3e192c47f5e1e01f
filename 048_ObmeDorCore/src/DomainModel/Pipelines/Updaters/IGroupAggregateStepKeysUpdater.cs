/*
 * Declares updating an aggregate step's keys with a caller-supplied aggregation updater. It
 * matches the template-based keys updater but has no AggregationTemplate argument.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IGroupAggregateStepKeysUpdater
{
    void UpdateKeys(IPipeline pipeline, IAggregateStep step, IAggregationUpdater aggregationUpdater);
}
