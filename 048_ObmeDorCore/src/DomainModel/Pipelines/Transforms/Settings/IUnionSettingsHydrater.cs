/*
 * Hydrates UnionSettings into IHydratedUnionSettings using a pipeline reference factory.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IUnionSettingsHydrater
    {
        IHydratedUnionSettings HydrateSettings(UnionSettings settings, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
