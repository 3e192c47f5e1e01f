/*
 * Computes schemas from a step's state rather than a hydrated step, with a template reference
 * hydrater.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IStepSchemaBuilder
    {
        IPipelineTableSchema GetSchema(IStepState step, ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater);
        /// <summary>
        /// T, constrained to ISchemaTransform, names which kind of transform the returned schema
        /// comes before.
        /// </summary>
        IPipelineTableSchema GetPreTransformSchema<T>(IStepState step, ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater) where T : ISchemaTransform;
    }
}
