/*
 * Changes the aggregation settings of an aggregate step and cascades each change to later steps of
 * the one pipeline given at construction. Every method first changes the step's settings, then
 * calls the add-and-update cascader with the affected output column IDs.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class AggregationUpdater : IAggregationUpdater
    {
        private readonly IAddAndUpdateColumnsStepCascader addAndUpdateColumnStepCascader;

        /// <summary>
        /// Fixed at construction, so one instance only serves this pipeline even though each call
        /// takes its own step.
        /// </summary>
        private readonly IPipeline pipeline;

        public AggregationUpdater(IAddAndUpdateColumnsStepCascader addAndUpdateColumnStepCascader, IPipeline pipeline)
        {
            this.addAndUpdateColumnStepCascader = addAndUpdateColumnStepCascader;
            this.pipeline = pipeline;
        }

        public void AddAggregation(IAggregateStep step, AggregationColumnSettings aggregation)
        {
            AddAggregations(step, new[] { aggregation });
        }

        /// <summary>
        /// The output column IDs are removed from the step's unmapped columns before the settings
        /// are added. The same IDs are then cascaded, so later steps see them as added or updated
        /// columns.
        /// </summary>
        public void AddAggregations(IAggregateStep step, IReadOnlyList<AggregationColumnSettings> aggregations)
        {
            var unmappedColumnIds = aggregations.Select(ag => ag.OutputColumnId).ToArray();
            step.UnmapTransformSettings.RemoveUnmappedColumns(unmappedColumnIds);

            aggregations.ForEach(step.AggregateSettings.AddSettings);

            addAndUpdateColumnStepCascader.CascadeAddAndUpdateColumns(unmappedColumnIds, step, pipeline);
        }

        /// <summary>
        /// Changes the passed settings object in place rather than replacing it in the step. It
        /// also takes the column off the unmapped list before the cascade.
        /// </summary>
        public void SetAggregation(IAggregateStep step, AggregationColumnSettings settings, ColumnAggregationType aggregationType)
        {
            step.UnmapTransformSettings.RemoveUnmappedColumn(settings.OutputColumnId);

            settings.ColumnAggregationType = aggregationType;

            addAndUpdateColumnStepCascader.CascadeAddAndUpdateColumn(settings.OutputColumnId, step, pipeline);
        }

        /// <summary>
        /// Replaces the primary key slot outright and leaves the unmapped column list untouched.
        /// </summary>
        public void SetPrimaryKeyAggregation(IAggregateStep step, PrimaryKeyAggregationColumnSettings aggregation)
        {
            step.AggregateSettings.PrimaryKeySettings = aggregation;
            addAndUpdateColumnStepCascader.CascadeAddAndUpdateColumn(aggregation.OutputColumnId, step, pipeline);
        }

        public void SetRowCountAggregation(IAggregateStep step, RowCountAggregationColumnSettings aggregation)
        {
            step.AggregateSettings.RowCountSettings = aggregation;
            addAndUpdateColumnStepCascader.CascadeAddAndUpdateColumn(aggregation.OutputColumnId, step, pipeline);
        }
    }
}
