/*
 * Sets an aggregate step's output keys according to its aggregation template. Default hands the
 * step and the aggregation updater to the grouping updater, which builds a new key column.
 * IgnoreDuplicates and SummarizeDuplicates reuse the loader's keys through the copy updater and do
 * not need the aggregation updater. Registered as a single instance, so both collaborators are
 * shared across calls.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters {
    [SingleInstance(As = new[] { typeof( IAggregateStepKeysUpdater ) })]
    public class AggregateStepKeysUpdater : IAggregateStepKeysUpdater {
        public AggregateStepKeysUpdater(
            IGroupAggregateStepKeysUpdater groupAggregateStepKeysUpdater,
            ICopyFromLoaderAggregateStepKeysUpdater copyFromLoaderAggregateStepKeysUpdater
        ) {
            _groupAggregateStepKeysUpdater = groupAggregateStepKeysUpdater;
            _copyFromLoaderAggregateStepKeysUpdater = copyFromLoaderAggregateStepKeysUpdater;
        }
        public void UpdateKeys( IPipeline pipeline, IAggregateStep step, AggregationTemplate template, IAggregationUpdater aggregationUpdater ) {
            switch ( template ) {
                case AggregationTemplate.Default: // other-version names: Union (keys from the grouping), Join/Transactional (the loader's keys)
                    _groupAggregateStepKeysUpdater.UpdateKeys( pipeline, step, aggregationUpdater );
                    break;
                case AggregationTemplate.IgnoreDuplicates:
                case AggregationTemplate.SummarizeDuplicates:
                    _copyFromLoaderAggregateStepKeysUpdater.UpdatePipelineKeys( pipeline, step );
                    break;
                default:
                    // Any template value not listed above throws, so a newly added template stays
                    // unusable until it is routed here.
                    throw new ArgumentOutOfRangeException( nameof(template), template, null );
            }
        }
        private IGroupAggregateStepKeysUpdater _groupAggregateStepKeysUpdater;
        private ICopyFromLoaderAggregateStepKeysUpdater _copyFromLoaderAggregateStepKeysUpdater;
    }
}
