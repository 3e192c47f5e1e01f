/*
 * Turns stored template settings into their hydrated forms. Expression settings get a wrapper that
 * builds pipeline references, and array settings get a wrapper that hydrates their groups.
 * Parameter, column and enum settings are returned as they are.
 */
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
	public class CalculationTemplateSettingHydrater: ICalculationTemplateSettingHydrater
	{
		private IPipelineReferenceFactory pipelineReferenceFactory;

		public CalculationTemplateSettingHydrater(IPipelineReferenceFactory pipelineReferenceFactory)
		{
			this.pipelineReferenceFactory = pipelineReferenceFactory;
		}

		public IHydratedCalculationTemplateSetting Hydrate(ICalculationTemplateSetting state)
		{
			// Passing this hydrater lets the array wrapper hydrate nested groups, including nested
			// arrays, each time its Groups are read.
			return state.Match<IHydratedCalculationTemplateSetting>(
				expression => new HydratedCalculationTemplateExpressionSetting(expression, pipelineReferenceFactory),
				parameter => parameter,
				column => column,
				@enum => @enum,
				array => new HydratedCalculationTemplateArraySetting(array, this));
		}
	}
}
