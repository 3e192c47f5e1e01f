/*
 * Hydrates stored CalculationTransformSettings into IHydratedCalculationTransformSettings, with a
 * pipeline reference factory supplied alongside.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface ICalculationTransformSettingsHydrater
    {
        IHydratedCalculationTransformSettings HydrateSettings(CalculationTransformSettings settings, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
