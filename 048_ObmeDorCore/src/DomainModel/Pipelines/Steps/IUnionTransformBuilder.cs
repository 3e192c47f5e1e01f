/*
 * Builds one transform from plain UnionSettings, while IUnionStep exposes the hydrated form.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IUnionTransformBuilder
    {
        ITransform BuildUnionTransform(UnionSettings unionSettings, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
