/*
 * Builds a CalculationTransform from its settings with a pipeline reference factory, the same
 * factory type the step hydraters take.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface ICalculationTransformBuilder
    {
        CalculationTransform BuildCalculationTransform(CalculationTransformSettings calculationTransformSettings, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
