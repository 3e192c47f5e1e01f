/*
 * Produces the validation rules for a pipeline's final step. GetRules binds the context to the
 * last step and reads that step's schema. It then lazily yields, in order: warehouse key-column
 * rules for each key column, key-column and timestamp existence rules for warehouse incremental
 * load and change tracking, created-time rules for default and quick add-only incremental loads,
 * two history revision-timestamp rules when a history step exists, and a date-boundary rule for
 * date pipelines. Because every method here is an iterator or a deferred query, no rule is built
 * until the result is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Validation.Analytics;
using ObmeDor.Core.DomainModel.Validation.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public class LastStepValidationRuleSet
    {
        WarehouseKeyColumnRuleSet _warehouseKeyColumnRuleSet;
        IHistoryStepProvider _historyStepProvider;
        IDerivedIncrementalLoadTypeConfiguration _derivedIncrementalLoadTypeConfiguration;
        IReadOnlyModel _model;
        IPipelineTypeJudge _pipelineTypeJudge;

        /// <summary>
        /// Collaborators are stored once here and are only read afterwards.
        /// </summary>
        public LastStepValidationRuleSet(
            WarehouseKeyColumnRuleSet warehouseKeyColumnRuleSet, 
            IHistoryStepProvider historyStepProvider,
            IDerivedIncrementalLoadTypeConfiguration derivedIncrementalLoadTypeConfiguration,
            IReadOnlyModel model,
            IPipelineTypeJudge pipelineTypeJudge)
        {
            _warehouseKeyColumnRuleSet = warehouseKeyColumnRuleSet;
            _historyStepProvider = historyStepProvider;
            _derivedIncrementalLoadTypeConfiguration = derivedIncrementalLoadTypeConfiguration;
            _model = model;
            _pipelineTypeJudge = pipelineTypeJudge;
        }

        public IEnumerable<IValidationRule> GetRules(
            ValidationContext validationContext,
            IPipeline pipeline,
            IPipelineTableSchema pipelineSchema,
            ICachedDataInfoProvider dataInfoProvider
        )
        {
            // The record copy replaces Step with the pipeline's last step and leaves the caller's
            // context unchanged. Every rule yielded below therefore validates that step.
            validationContext = validationContext with {Step = pipeline.Steps.Last()};
            // One schema, taken from the last step, is shared by all timestamp, created-time,
            // history and date rules below.
            var validatedStepSchema = validationContext.Step.GetSchema();
            
            // One key-column set feeds both the per-column rules and the two key-existence rules.
            var warehouseKeyColumns = pipeline.WarehouseKeyColumns(pipelineSchema);

            foreach (var rule in WarehouseKeyColumnRules(warehouseKeyColumns, validationContext, dataInfoProvider))
            {
                yield return rule;
            }

            yield return new KeyColumnsExistForWarehouseIncrementalLoadValidationRule(validationContext, warehouseKeyColumns);
            yield return new KeyColumnsExistForChangeTrackingValidationRule(validationContext, warehouseKeyColumns);

            yield return new TimestampColumnExistsForWarehouseIncrementalLoadValidationRule(validationContext, validatedStepSchema);
            yield return new TimestampColumnExistsForChangeTrackingValidationRule(validationContext, validatedStepSchema);

            // The incremental-load configuration lets these rules take the derived incremental
            // load type into account.
            yield return new CreatedTimeColumnExistsForDefaultAddOnlyIncrementalValidationRule(validationContext, validatedStepSchema, _derivedIncrementalLoadTypeConfiguration);
            yield return new CreatedTimeColumnExistsForQuickAddOnlyIncrementalValidationRule(validationContext, validatedStepSchema, _derivedIncrementalLoadTypeConfiguration);

            foreach (var rule in HistoryStepRules(pipeline, validationContext, validatedStepSchema))
            {
                yield return rule;
            }

            foreach (var rule in DatePipelineRules(pipeline, validationContext, validatedStepSchema))
            {
                yield return rule;
            }
        }

        IEnumerable<IValidationRule> WarehouseKeyColumnRules(
            IEnumerable<IColumn> keyColumns,
            ValidationContext validationContext,
            ICachedDataInfoProvider dataInfoProvider
        )
        {
            // Flattens the per-column rule sets in key-column order. For example, two key columns
            // that each yield three rules give six rules: the first column's three, then the
            // second's.
            return keyColumns.SelectMany(keyColumn => _warehouseKeyColumnRuleSet.GetRules(validationContext, keyColumn, dataInfoProvider));
        }

        IEnumerable<IValidationRule> HistoryStepRules(
            IPipeline pipeline,
            ValidationContext validationContext,
            IPipelineTableSchema schema
        )
        {
            // A pipeline without a history step gets no history rules.
            var historyStep = _historyStepProvider.GetHistoryStep(pipeline);

            if (historyStep != null)
            {
                // The same rule type is applied twice, once for the revision start column settings
                // and once for the revision end column settings.
                yield return new HistoryRevisionTimestampExistsForRelationshipsValidationRule(
                    validationContext, 
                    schema, 
                    historyStep.HistorySettings.RevisionStartColumnSettings
                );
                
                yield return new HistoryRevisionTimestampExistsForRelationshipsValidationRule(
                    validationContext, 
                    schema, 
                    historyStep.HistorySettings.RevisionEndColumnSettings
                );
            }
        }
        
        IEnumerable<IValidationRule> DatePipelineRules(IPipeline pipeline, IValidationContext validationContext, IPipelineTableSchema schema)
        {
            // Pipelines that are not date pipelines yield an empty sequence.
            if (!_pipelineTypeJudge.IsDatePipeline(pipeline))
                yield break;
            
            yield return new DateBoundaryColumnsExistForHistorySnapshottingValidationRule(
                validationContext, 
                schema, 
                _model, 
                _historyStepProvider
            );
        }
    }
}
