/*
 * Applies an aggregation template to an aggregate step by rebuilding its settings from scratch.
 * Existing keys are cleaned up, the template is stored and the old settings cleared, and a
 * row-count aggregation is added. Then each input column that the provider returns an aggregation
 * for is added, and finally the keys are updated from the template. All additions go through one
 * AggregationUpdater bound to the pipeline and the given cascader.
 */
using System;
using System.Linq;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Aggregations;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class SetAggregateStepTemplateUpdater : ISetAggregateStepTemplateUpdater
    {
        public SetAggregateStepTemplateUpdater(IAggregateStepKeysCleaner keysCleaner, 
                                               IAggregateStepKeysUpdater aggregateStepKeysUpdater,
                                               IAddAndUpdateColumnsStepCascader addAndUpdateColumnsStepCascader,
                                               IAggregationProvider aggregationProvider)
        {
            _keysCleaner = keysCleaner;
            _aggregateStepKeysUpdater = aggregateStepKeysUpdater;
            _addAndUpdateColumnsStepCascader = addAndUpdateColumnsStepCascader;
            _aggregationProvider = aggregationProvider;
        }
        
        public void SetTemplate(IPipeline pipeline, Guid stepId, AggregationTemplate template)
        {
            // The step found by id is cast to IAggregateStep, so an id belonging to a step of
            // another type throws InvalidCastException.
            SetTemplate(pipeline, (IAggregateStep)pipeline[stepId], template, _addAndUpdateColumnsStepCascader);
        }

        /// <summary>
        /// Callers may pass a cascader other than the injected one, which the overload above uses.
        /// </summary>
        public void SetTemplate(IPipeline pipeline, IAggregateStep step, AggregationTemplate template, IAddAndUpdateColumnsStepCascader addAndUpdateColumnStepCascader)
        {
            var aggregationUpdater = new AggregationUpdater(addAndUpdateColumnStepCascader, pipeline);

            // Cleanup runs before the template is replaced and the settings are cleared, while the
            // step still holds its old configuration.
            _keysCleaner.Cleanup(pipeline, step);
            step.AggregateSettings.Template = template;
            step.AggregateSettings.ClearSettings();

            AddRowCountAggregation(step, aggregationUpdater);

            // NotNull drops columns for which the provider returns null, so those columns get no
            // aggregation.
            var aggregateColumnSettings = step.InputSchema.Columns
                                                     .Select(column => _aggregationProvider.AggregationForColumn(pipeline, template, column))
                                                     .NotNull()
                                                     .ToArray();

            // Skipped when no column qualifies, so AddAggregations is never called with an empty
            // array.
            if(aggregateColumnSettings.Any())
                aggregationUpdater.AddAggregations(step, aggregateColumnSettings);

            _aggregateStepKeysUpdater.UpdateKeys(pipeline, step, template, aggregationUpdater);
        }
        

        static void AddRowCountAggregation(IAggregateStep aggregateStep, IAggregationUpdater aggregationUpdater)
        {
            // The row-count column id is the step's Guid as a string, so it stays the same for a
            // given step across template changes. Its name defaults to "Group Count".
            var rowAggregationColumnSettings = new RowCountAggregationColumnSettings(new ColumnId(aggregateStep.Id.ToString()), new DatabaseObjectName(DefaultRowCountColumnDisplayName));
            aggregationUpdater.SetRowCountAggregation(aggregateStep, rowAggregationColumnSettings);
        }

        static readonly DisplayName DefaultRowCountColumnDisplayName = new DisplayName("Group Count");

        readonly IAggregateStepKeysCleaner _keysCleaner;
        readonly IAggregateStepKeysUpdater _aggregateStepKeysUpdater; 
        readonly IAddAndUpdateColumnsStepCascader _addAndUpdateColumnsStepCascader;
        readonly IAggregationProvider _aggregationProvider;
    }
}
