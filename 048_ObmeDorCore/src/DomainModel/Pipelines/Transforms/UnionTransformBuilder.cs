/*
 * Builds a union transform from saved union settings. It pairs a copy of the settings hydrated
 * through the pipeline reference factory with a schema transform built from the unhydrated
 * settings, so working out the schema needs no hydration.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

using ObmeDor.Core.DomainModel.Pipelines.Steps;
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    [SingleInstance(As = new[] { typeof(IUnionTransformBuilder) })]
    public class UnionTransformBuilder : IUnionTransformBuilder
    {
        private readonly IUnionSettingsHydrater _unionSettingsHydrater;

        public UnionTransformBuilder(IUnionSettingsHydrater unionSettingsHydrater)
        {
            _unionSettingsHydrater = unionSettingsHydrater;
        }
        
        public ITransform BuildUnionTransform(UnionSettings unionSettings, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            return new UnionTransform(_unionSettingsHydrater.HydrateSettings(unionSettings, pipelineReferenceFactory), new UnionSchemaTransform(unionSettings));
        }
    }
}
