/*
 * Builds the preview validation rules for a calculation step by supplying the two hooks its base
 * rule set asks for. These are the transform settings that come before the calculation and the
 * dependency rules for whatever the pipeline needs before this step. How these are combined with
 * the other rules is decided in TransformPreviewRuleSet.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.Transform;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
	internal class CalculationTransformPreviewRuleSet : TransformPreviewRuleSet
	{
		private readonly IPipeline _pipeline;
		private readonly IStep _step;
		private readonly PreviewDependenciesRuleSet _previewDependenciesRuleSet;
		private readonly IPipelinePreviewDependenciesProvider _dependenciesProvider;
		private readonly IStepTransforms _stepTransforms;
		private readonly ICommonOutputStepTemplateReferenceHydrater _commonOutputStepTemplateReferenceHydrater;

		public CalculationTransformPreviewRuleSet(IReadOnlyModel model, IPipeline pipeline, IStep step, IWarehouseUsageRuleSet warehouseUsageRuleSet, IPipelinePreviewRuleSet pipelinePreviewRuleSet, PreviewDependenciesRuleSet previewDependenciesRuleSet, TransformRulesProvider transformRulesProvider, IWarehouseOperationNodeFactory warehouseOperationNodeFactory, IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory, IPipelinePreviewDependenciesProvider dependenciesProvider, IStepTransforms stepTransforms, ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater, IPipelineReferenceFactory pipelineReferenceFactory, IPipelineParametersProvider pipelineParametersProvider)
			: base(model, pipeline, step, warehouseUsageRuleSet, pipelinePreviewRuleSet, transformRulesProvider, warehouseOperationNodeFactory, warehouseOperationWithDependenciesFactory, pipelineReferenceFactory, pipelineParametersProvider)
		{
			_previewDependenciesRuleSet = previewDependenciesRuleSet;
			_dependenciesProvider = dependenciesProvider;
			_stepTransforms = stepTransforms;
			_commonOutputStepTemplateReferenceHydrater = commonOutputStepTemplateReferenceHydrater;
			_pipeline = pipeline;
			_step = step;
		}

		/// <summary>
		/// Walks the step's pre-transform schemas in order and stops at the first calculation
		/// settings, so only the transforms ahead of that calculation count. For example, the
		/// settings A, B, calc, D yield A and B. If the first entry is a calculation, the sequence
		/// is empty. Each read of this property calls PreTransformSchemas again.
		/// </summary>
		protected override IEnumerable<(IWarehouseTransformSettings, IPipelineTableSchema)> PreviousTransformSettings =>
			_stepTransforms.PreTransformSchemas(_step, _commonOutputStepTemplateReferenceHydrater).TakeWhile(pts => !pts.Settings.IsCalculationSettings());

		/// <summary>
		/// Asks the dependencies provider for the warehouse operations that come before this step's
		/// id. It then turns them into process script and pipeline preview rules.
		/// </summary>
		protected override IEnumerable<IValidationRule> PreviewDependencyRules => _previewDependenciesRuleSet.DependencyRules(_dependenciesProvider.GetDependenciesBeforeStep(_pipeline, _step.Id));
	}
}
