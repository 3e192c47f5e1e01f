/*
 * Removes orphaned input columns at one point in a pipeline. That point is either the first step's
 * input compared with the loader's staging schema, or the step following a given step compared
 * with that step's schema. The orphan ids are passed to the remove-columns cascader together with
 * the previous step id. Nothing happens when no such step is found.
 */
using System;
using System.Linq;

using Autofac.AttributeExtensions;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.Relational;

using ObmeDor.Core.DomainModel.Pipelines.Steps;
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    [SingleInstance(As = new[] { typeof(IRemoveOrphanedInputColumnsUpdater) })]
    public class RemoveOrphanedInputColumnsUpdater : IRemoveOrphanedInputColumnsUpdater
    {
        public RemoveOrphanedInputColumnsUpdater(IRemoveColumnsStepCascader removeColumnsStepCascader)
        {
            _removeColumnsStepCascader = removeColumnsStepCascader;
        }

        public void RemoveOrphanedColumnsFromInitialStep(IPipeline pipeline)
        {
            pipeline.Steps.FirstOrNone().Do(initialStep =>
            {
                var orphanedColumnFinder = new OrphanedInputColumnsProvider(initialStep, pipeline.Loader.StagingSchema);
                // The first step has no previous step, so null is passed as the previous step id.
                RemoveOrphanedColumns(orphanedColumnFinder, null, pipeline);
            });
        }

        public void RemoveOrphanedColumnsInSubsequentStep(IStep step, IPipeline pipeline)
        {
            pipeline.Steps.AfterFirst(s => s.Id == step.Id).FirstOrNone().Do(subsequentStep =>
            {
                var orphanedColumnFinder = new OrphanedInputColumnsProvider(subsequentStep, step.GetSchema());
                RemoveOrphanedColumns(orphanedColumnFinder, step.Id, pipeline);
            });
        }
        
        private void RemoveOrphanedColumns(IOrphanedInputColumnsProvider orphanedColumnFinder, Guid? previousStepId, IPipeline pipeline)
        {
            var orphanedColumns = orphanedColumnFinder.OrphanedInputColumns();
            // ToArray evaluates the lazy orphan query now, before the cascader starts removing
            // columns from the pipeline.
            _removeColumnsStepCascader.CascadeRemoveColumns(orphanedColumns.Select(c => c.Id).ToArray(), previousStepId, pipeline);
        }

        readonly IRemoveColumnsStepCascader _removeColumnsStepCascader;
    }
}
