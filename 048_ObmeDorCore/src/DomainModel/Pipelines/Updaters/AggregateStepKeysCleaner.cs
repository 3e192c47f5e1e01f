/*
 * Removes the primary-key aggregation column from an aggregate step when the step's schema holds
 * it. The removal goes through the column-removal cascade, so keys and dependent data are updated
 * too.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class AggregateStepKeysCleaner : IAggregateStepKeysCleaner
    {
        private readonly IRemoveColumnsCascader removeColumnsCascader;

        public AggregateStepKeysCleaner(IRemoveColumnsCascader removeColumnsCascader)
        {
            this.removeColumnsCascader = removeColumnsCascader;
        }

        public void Cleanup(IPipeline pipeline, IAggregateStep step)
        {
            var primaryKeyColumnId = GroupAggregateStepKeysUpdater.GetPrimaryKeyAggregationId(step.Id);
            // The column id is derived from the step id, and this check keeps the cascade from
            // running when that column was never added.
            if(step.GetSchema().Columns.Any(c => c.Id == primaryKeyColumnId))
            {
                removeColumnsCascader.RemoveFromStep(pipeline, step.Id, new[] { primaryKeyColumnId });
            }
        }
    }
}
