/*
 * A warning-level rule over the whole model. It gathers the dimension pipelines that filter
 * measures for the model role, then flags every measure-group-enabled pipeline whose cube
 * relationships don't reach all of them. Validate stores the offending pipelines in a field, and
 * MessageArguments later joins their default-culture display names with ", ". Validate must
 * therefore run before the message arguments are read.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Security;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
	internal class MeasureGroupHasRelationshipsToAllMeasureFilteringDimensionsValidationRule : IValidationRule
	{
		private IMeasureFilteredDimensionPipelinesProvider _measureFilteredDimensionPipelinesProvider;
		private IModelRole _modelRole;
		private IModelCubeDimensionsProvider _modelCubeDimensionsProvider;
		private IReadOnlyList<IPipeline> _measureGroupsPipelinesNotRelatedToAllMeasureFilteringDimensions;

		public MeasureGroupHasRelationshipsToAllMeasureFilteringDimensionsValidationRule(IValidationContext validationContext, IMeasureFilteredDimensionPipelinesProvider measureFilteredDimensionPipelinesProvider, IModelRole modelRole, IModelCubeDimensionsProvider modelCubeDimensionsProvider)
		{
			_measureFilteredDimensionPipelinesProvider = measureFilteredDimensionPipelinesProvider;
			_modelRole = modelRole;
			_modelCubeDimensionsProvider = modelCubeDimensionsProvider;
			ValidationContext = validationContext;
		}

		public System.Enum Code => ValidationCode.MeasureGroupHasRelationshipsToAllMeasureFilteringDimensions;

		public IValidationContext ValidationContext { get; }

		public Severity Severity => Severity.Warning;

		public IStringFormatArguments MessageArguments => new StringFormatArguments(_measureGroupsPipelinesNotRelatedToAllMeasureFilteringDimensions.Select(p => p.Name.Display.DefaultCultureValue).Join(", "));

		public bool? Validate()
		{
			// ToList materializes the required dimension pipelines once, because they are compared
			// again for every candidate pipeline.
			var measureFilteredDimensionPipelines = _measureFilteredDimensionPipelinesProvider.GetMeasureFilteredDimensionPipelines(ValidationContext.Model, _modelRole, _modelCubeDimensionsProvider).ToList();
			// Only pipelines with a measure group enabled are checked. An empty result list makes
			// Validate return true.
			_measureGroupsPipelinesNotRelatedToAllMeasureFilteringDimensions = ValidationContext.Model.AllPipelines
				.Where(p => p.Analytics.MeasureGroupEnabled && !RelatesToAllRoleMeasureFilteredDimensions(p, measureFilteredDimensionPipelines)).ToList();

			return _measureGroupsPipelinesNotRelatedToAllMeasureFilteringDimensions.None();
		}

		private static bool RelatesToAllRoleMeasureFilteredDimensions(IPipeline pipeline, IEnumerable<IPipeline> measureFilteredDimensionPipelines)
		{
			// Computes a set difference: the required dimension pipelines minus those reached by
			// resolving each cube relationship's primary key. For example, required {A, B} and
			// relationships resolving to {A} leave {B}, so the pipeline is flagged. With no
			// required dimensions, every pipeline passes.
			return measureFilteredDimensionPipelines.Except(pipeline.CubeRelationships().Select(cr => cr.ResolvePrimaryKey())).None();
		}
	}
}
