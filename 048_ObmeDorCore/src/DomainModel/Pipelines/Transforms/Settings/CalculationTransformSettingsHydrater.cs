/*
 * Turns stored calculation transform settings into their hydrated form. The settings and the
 * caller's pipeline reference factory are combined with the calculation templates injected at
 * construction.
 */
using Autofac.AttributeExtensions;
using ObmeDor.CalculationTemplates;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	[SingleInstance(typeof(ICalculationTransformSettingsHydrater))]
	public class CalculationTransformSettingsHydrater : ICalculationTransformSettingsHydrater
	{
		private readonly ICalculationTemplates _calculationTemplates;

		public CalculationTransformSettingsHydrater(ICalculationTemplates calculationTemplates)
		{
			_calculationTemplates = calculationTemplates;
		}

		public IHydratedCalculationTransformSettings HydrateSettings(
			CalculationTransformSettings settings, 
			IPipelineReferenceFactory pipelineReferenceFactory
		)
		{
			// The templates come from this single shared instance. The factory comes from each
			// caller.
			return new HydratedCalculationTransformSettings(settings, pipelineReferenceFactory, _calculationTemplates);
		}
	}
}
