/*
 * Picks the validation rules for one warehouse transform by matching on the kind of its settings
 * and handing them to the rule set for that kind. Some kinds pass raw settings straight to their
 * rule set; others first hydrate them, using the pipeline reference factory, the template
 * reference hydrater, or references built from the pipeline. Three kinds yield no rules at all.
 * Every rule set and hydrater arrives through the constructor and is only read in GetRules, so one
 * provider can serve many calls.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class TransformRulesProvider
    {
        private readonly AggregationRuleSet _aggregationRuleSet;
        private readonly UnpivotRuleSet _unpivotRuleSet;
        private readonly LookupRuleSet _lookupRuleSet;
        private readonly StepFilterRuleSet _stepFilterRuleSet;
        private readonly CalculationRuleSet _calculationRuleSet;
        private readonly SqlRuleSet _sqlRuleSet;
        private readonly UnionRuleSet _unionRuleSet;
        private readonly HistoryRuleSet _historyRuleSet;
        private readonly HistoryCompensatingRuleSet _historyCompensatingRuleSet;
        private readonly HistorySnapshottingRuleSet _historySnapshottingRuleSet;
        private readonly CommonOutputRulesProvider _commonOutputRulesProvider;
        /// <summary>
        /// Each hydrater serves one case in GetRules; _templateReferenceHydrater is not called
        /// directly but handed to the common-output hydrater.
        /// </summary>
        private readonly ICalculationTransformSettingsHydrater _calculationTransformsSettingsHydrater;
        private readonly IUnionSettingsHydrater _unionSettingsHydrater;
        private readonly IHistorySnapshottingSettingsHydrater _historySnapshottingSettingsHydrater;
        private readonly ICommonOutputTransformSettingsHydrater _commonOutputTransformSettingsHydrater;
        private readonly ISqlStatementSettingsHydrater _sqlStatementSettingsHydrater;
        private readonly ILookupTransformSettingsHydrater _lookupTransformSettingsHydrater;
        private readonly IClassificationRuleSet _classificationRuleSet;
        private readonly IRestRuleSet _restRuleSet;
        private readonly IForecastingRuleSet _forecastingRuleSet;
        private readonly ICommonOutputStepTemplateReferenceHydrater _templateReferenceHydrater;

        /// <summary>
        /// Stores every dependency as given; nothing is hydrated or validated until GetRules runs.
        /// </summary>
        public TransformRulesProvider(
            AggregationRuleSet aggregationRuleSet,
            UnpivotRuleSet unpivotRuleSet,
            LookupRuleSet lookupRuleSet,
            StepFilterRuleSet stepFilterRuleSet,
            CalculationRuleSet calculationRuleSet,
            SqlRuleSet sqlRuleSet,
            UnionRuleSet unionRuleSet,
            HistoryRuleSet historyRuleSet,
            HistoryCompensatingRuleSet historyCompensatingRuleSet,
            HistorySnapshottingRuleSet historySnapshottingRuleSet,
            CommonOutputRulesProvider commonOutputRulesProvider,
            ICalculationTransformSettingsHydrater calculationTransformsSettingsHydrater,
            IUnionSettingsHydrater unionSettingsHydrater,
            IHistorySnapshottingSettingsHydrater historySnapshottingSettingsHydrater,
            ICommonOutputTransformSettingsHydrater commonOutputTransformSettingsHydrater,
            ISqlStatementSettingsHydrater sqlStatementSettingsHydrater,
            ILookupTransformSettingsHydrater lookupTransformSettingsHydrater,
            IClassificationRuleSet classificationRuleSet,
            IRestRuleSet restRuleSet, 
            IForecastingRuleSet forecastingRuleSet,
            ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater)
        {
            _aggregationRuleSet = aggregationRuleSet;
            _unpivotRuleSet = unpivotRuleSet;
            _lookupRuleSet = lookupRuleSet;
            _stepFilterRuleSet = stepFilterRuleSet;
            _calculationRuleSet = calculationRuleSet;
            _sqlRuleSet = sqlRuleSet;
            _unionRuleSet = unionRuleSet;
            _historyRuleSet = historyRuleSet;
            _historyCompensatingRuleSet = historyCompensatingRuleSet;
            _historySnapshottingRuleSet = historySnapshottingRuleSet;
            _commonOutputRulesProvider = commonOutputRulesProvider;
            _calculationTransformsSettingsHydrater = calculationTransformsSettingsHydrater;
            _unionSettingsHydrater = unionSettingsHydrater;
            _historySnapshottingSettingsHydrater = historySnapshottingSettingsHydrater;
            _commonOutputTransformSettingsHydrater = commonOutputTransformSettingsHydrater;
            _sqlStatementSettingsHydrater = sqlStatementSettingsHydrater;
            _lookupTransformSettingsHydrater = lookupTransformSettingsHydrater;
            _classificationRuleSet = classificationRuleSet;
            _restRuleSet = restRuleSet;
            _forecastingRuleSet = forecastingRuleSet;
            _templateReferenceHydrater = templateReferenceHydrater;
        }

        /// <summary>
        /// validationContext goes to every rule set, while pipeline, parameterResolver,
        /// pipelineReferenceFactory and preTransformSchema reach only the cases that take them.
        /// </summary>
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IPipeline pipeline,
            IWarehouseTransformSettings transformSettings, IParameterResolver parameterResolver, IPipelineReferenceFactory pipelineReferenceFactory,
            IPipelineTableSchema preTransformSchema)
        {
            // Built from pipeline.State once per call, before matching, and shared by the
            // history-snapshotting and lookup hydraters; it is created even when neither of those
            // cases runs.
            var relationshipProviderReference =
                new InstanceRelationshipProviderReference(pipeline.State);

            // Built from this pipeline's Id; like the reference above, only the snapshotting and
            // lookup cases use it.
            var isParentPipelineJudge = new IsParentPipelineJudge(pipeline.Id);

            // Match cases are positional: each lambda's parameter type is inferred from its slot,
            // so the cases must stay in Match's parameter order.
            return transformSettings.Match(
                    aggregateSettings =>
                    {
                        return _aggregationRuleSet.GetRules(validationContext, aggregateSettings);
                    },
                    delegate
                    {
                        return Array.Empty<IValidationRule>();
                    },
                    filterSettings =>
                    {
                        return _stepFilterRuleSet.GetRules(validationContext, filterSettings, parameterResolver, preTransformSchema);
                    },
                    historySettings =>
                    {
                        // History rules take the whole pipeline and the raw settings; history
                        // compensation below is handled the same way.
                        return _historyRuleSet.GetRules(validationContext, pipeline, historySettings);
                    },
                    calculationTransformSettings =>
                    {
                        // Calculation settings are hydrated with the pipeline reference factory;
                        // the rule set also gets the parameter resolver and the pre-transform
                        // schema.
                        var hydratedSettings = _calculationTransformsSettingsHydrater.HydrateSettings(calculationTransformSettings, pipelineReferenceFactory);

                        return _calculationRuleSet.GetRules(validationContext, hydratedSettings, parameterResolver, preTransformSchema);
                    },
                    historyCompensatingSettings =>
                    {
                        return _historyCompensatingRuleSet.GetRules(validationContext, pipeline, historyCompensatingSettings);
                    },
                    delegate
                    {
                        
                        // Second case with no rules, built the same way as the earlier
                        // parameterless delegate.
                        return Array.Empty<IValidationRule>();

                    },
                    historySnapshottingSettings =>
                    {
                        // Snapshotting and lookup hydration both need the relationship provider
                        // reference and the parent-pipeline judge built above, plus the pipeline
                        // reference factory.
                        var hydratedSettings = _historySnapshottingSettingsHydrater.Hydrate(
                            historySnapshottingSettings,
                            relationshipProviderReference,
                            isParentPipelineJudge,
                            pipelineReferenceFactory);
                        return _historySnapshottingRuleSet.GetRules(validationContext, pipeline, hydratedSettings);
                    },
                    lookupTransformSettings =>
                    {
                        var hydratedSettings = _lookupTransformSettingsHydrater.Hydrate(
                            lookupTransformSettings,
                            relationshipProviderReference,
                            isParentPipelineJudge,
                            pipelineReferenceFactory);
                        return _lookupRuleSet.GetRules(validationContext, hydratedSettings, preTransformSchema);
                    },
                    sqlStatementSettings =>
                    {
                        // The SQL rule in this folder reads ExpressionStatus and ValidationMessage
                        // from IHydratedSqlStatementSettings, so raw settings are hydrated before
                        // the rule set sees them.
                        var hydratedSqlStatementSettings = _sqlStatementSettingsHydrater.Hydrate(sqlStatementSettings, pipelineReferenceFactory);
                        return _sqlRuleSet.GetRules(validationContext, hydratedSqlStatementSettings, parameterResolver);
                    },
                    unionSettings =>
                    {
                        // EmptyUnionPipelineValidationRule takes IHydratedUnionSettings and checks
                        // its UnionPipelineReference, so union settings are hydrated first.
                        var hydratedUnionSettings = _unionSettingsHydrater.HydrateSettings(unionSettings, pipelineReferenceFactory);

                        return _unionRuleSet.GetRules(validationContext, hydratedUnionSettings);
                    },
                    delegate
                    {
                        // Third case with no rules.
                        return Array.Empty<IValidationRule>();
                    },
                    unpivotSettings =>
                    {
                        return _unpivotRuleSet.GetRules(validationContext, unpivotSettings);
                    },
                    commonOutputTransformSettings =>
                    {
                        // Common-output hydration uses the template reference hydrater instead of
                        // the pipeline reference factory.
                        var hydratedSettings = _commonOutputTransformSettingsHydrater.Hydrate(commonOutputTransformSettings,
                            _templateReferenceHydrater);
                        return _commonOutputRulesProvider.GetRules(validationContext, hydratedSettings, preTransformSchema);
                    },
                    classificationSettings =>
                    {
                        return _classificationRuleSet.GetRules(validationContext, classificationSettings, preTransformSchema);
                    },
                    restSettings =>
                    {
                        // REST settings go unhydrated with the pre-transform schema, the kind of
                        // schema the REST column rules in this folder resolve against.
                        return _restRuleSet.GetRules(validationContext, restSettings, preTransformSchema);
                    },
                    forecastingSettings =>
                    {
                        return _forecastingRuleSet.GetRules(validationContext, forecastingSettings, preTransformSchema);
                    });
        }
    }
}
