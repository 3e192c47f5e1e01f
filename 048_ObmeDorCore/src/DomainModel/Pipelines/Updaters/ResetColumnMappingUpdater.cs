/*
 * Clears the column mappings on one step and then pushes the affected columns to later steps. Each
 * listed column's mapping is set to null through its own ColumnMappingTransformWorker. Only after
 * every listed column has been cleared does the cascader add and update those same columns
 * downstream.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class ResetColumnMappingUpdater : IResetColumnMappingUpdater
    {
        private readonly IAddAndUpdateColumnsStepCascader _addAndUpdateColumnStepCascader;

        public ResetColumnMappingUpdater(IAddAndUpdateColumnsStepCascader addAndUpdateColumnStepCascader)
        {
            _addAndUpdateColumnStepCascader = addAndUpdateColumnStepCascader;
        }

        public void ResetMappings(IPipeline pipeline, Guid stepId, IReadOnlyList<ColumnId> columnIds)
        {
            var step = pipeline[stepId];
            columnIds.ForEach(c => { RemoveMappings(step, c); });

            // Runs once for the whole list, after all mappings on the step are cleared, not once
            // per column.
            _addAndUpdateColumnStepCascader.CascadeAddAndUpdateColumns(columnIds, step, pipeline);
        }

        private static void RemoveMappings(IStep step, ColumnId columnId)
        {
            // The step must be an IMappingStepBase, or this cast throws. Passing null to
            // SetMapping is how a mapping is removed.
            var worker = new ColumnMappingTransformWorker((IMappingStepBase)step);
            worker.SetMapping(columnId, null);
        }
    }
}
