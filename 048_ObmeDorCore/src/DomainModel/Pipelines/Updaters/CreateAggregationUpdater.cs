/*
 * Adds or replaces aggregation settings on an aggregate step and then spreads the resulting output
 * column through the pipeline. Each method first changes the step's settings and then calls the
 * cascader with the output column id, the step and the pipeline held by this instance.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using Pelvazo.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class CreateAggregationUpdater : ICreateAggregationUpdater
    {
        private readonly IAddAndUpdateColumnsStepCascader addAndUpdateColumnStepCascader;
        /// <summary>
        /// Fixed at construction: every cascade from this instance runs against this pipeline,
        /// whichever step is passed in.
        /// </summary>
        private readonly IPipeline pipeline;

        public CreateAggregationUpdater(
            IAddAndUpdateColumnsStepCascader addAndUpdateColumnStepCascader,
            IPipeline pipeline)
        {
            this.addAndUpdateColumnStepCascader = addAndUpdateColumnStepCascader;
            this.pipeline = pipeline;
        }

        public void AddAggregation(IAggregateStep step,
            AggregationColumnSettings aggregation)
        {
            // Unlike the two setters below, this goes through AddSettings instead of assigning one
            // slot.
            step.AggregateSettings.AddSettings(aggregation);
            addAndUpdateColumnStepCascader.CascadeAddAndUpdateColumn(aggregation.OutputColumnId, step, pipeline);
        }

        public void SetPrimaryKeyAggregation(IAggregateStep step,
            PrimaryKeyAggregationColumnSettings aggregation)
        {
            // Assignment overwrites any earlier primary key aggregation on the step before the
            // cascade runs.
            step.AggregateSettings.PrimaryKeySettings = aggregation;
            addAndUpdateColumnStepCascader.CascadeAddAndUpdateColumn(aggregation.OutputColumnId, step, pipeline);
        }

        public void SetRowCountAggregation(IAggregateStep step,
            RowCountAggregationColumnSettings aggregation)
        {
            // Overwrites the row count slot the same way, then cascades its output column.
            step.AggregateSettings.RowCountSettings = aggregation;
            addAndUpdateColumnStepCascader.CascadeAddAndUpdateColumn(aggregation.OutputColumnId, step, pipeline);
        }
    }
}
