/*
 * Creates a column summary builder for one step of one pipeline. Create wires the shared injected
 * builders and hydraters together with objects made fresh for that step and pipeline. It then
 * wraps the result in a StepColumnSummaryBuilder alongside a label provider for lookup and
 * calculation columns. Nothing is cached between calls.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    public class StepColumnSummaryBuilderFactory 
    {
        private readonly LookupSettingsSummaryBuilder _lookupSettingsBuilder;
        private readonly ICalculationSettingsSummaryBuilder _calculationSettingsBuilder;
        private readonly IUnionSettingsSummaryBuilder _unionSettingsSummaryBuilder;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
        private readonly ICalculationTransformSettingsHydrater _calculationTransformSettingsHydrater;
        private readonly ILookupSettingsHydrater _lookupSettingsHydrater;

        public StepColumnSummaryBuilderFactory(LookupSettingsSummaryBuilder lookupSettingsBuilder,
            ICalculationSettingsSummaryBuilder calculationSettingsBuilder,
            IUnionSettingsSummaryBuilder unionSettingsSummaryBuilder,
            IPipelineReferenceFactory pipelineReferenceFactory,
            ICalculationTransformSettingsHydrater calculationTransformSettingsHydrater,
            ILookupSettingsHydrater lookupSettingsHydrater)
        {
            _lookupSettingsBuilder = lookupSettingsBuilder;
            _calculationSettingsBuilder = calculationSettingsBuilder;
            _unionSettingsSummaryBuilder = unionSettingsSummaryBuilder;
            _pipelineReferenceFactory = pipelineReferenceFactory;
            _calculationTransformSettingsHydrater = calculationTransformSettingsHydrater;
            _lookupSettingsHydrater = lookupSettingsHydrater;
        }

        public IStepColumnSummaryBuilder Create(IStep step, IPipeline pipeline)
        {
            // The relationship reference and parent judge are rebuilt per call from the pipeline's
            // state and id, so each builder is tied to the pipeline passed in.
            var referenceProvider = new InstanceRelationshipProviderReference(pipeline.State);
            var isParentPipelineJudge = new IsParentPipelineJudge(pipeline.Id);
            // The step's single lookup and calculation settings are wrapped in one-element lists
            // to fit the provider's list-based constructor.
            var lookupSettings = new List<IHydratedLookupTransformSettings> { step.LookupTransformSettings };
            var calculationSettings = new List<IHydratedCalculationTransformSettings> { step.CalculationTransformSettings };
            var columnSettingsFriendlyKindProvider = new InterestingColumnSettingsFriendlyKindNameProvider(lookupSettings, calculationSettings);
            // Receives the step's input schema and transform settings, plus every injected
            // dependency unchanged.
            var summaryBuilder = new StepColumnSettingsSummaryBuilder(step.InputSchema, step.TransformSettings,
                _lookupSettingsBuilder, _calculationSettingsBuilder, _unionSettingsSummaryBuilder, _pipelineReferenceFactory,
                _calculationTransformSettingsHydrater, _lookupSettingsHydrater, referenceProvider, isParentPipelineJudge);
            // The pipeline, label provider and settings builder together make up the returned
            // builder.
            return new StepColumnSummaryBuilder(pipeline, columnSettingsFriendlyKindProvider, summaryBuilder);
        }
    }
}
