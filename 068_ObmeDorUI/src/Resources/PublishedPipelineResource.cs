/*
 * A published copy of a pipeline resource, holding pipeline state serialized with the pipeline
 * JSON serializer. Its resource pointers are gathered by a provider chain that is built fresh on
 * each call. Pipeline references wrap dependent-pipeline references, which in turn wrap step
 * references built from a step schema builder and calculation templates, together with a loader
 * dependencies provider.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.UI.Resources.TypeInfo;
using System.Collections.Generic;
using ObmeDor.CalculationTemplates.Metadata;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.UI.Models.Pipeline;

namespace ObmeDor.UI.Resources
{
    [ResourceTypeInfo( typeof( PublishedPipelineResourceTypeInfo ) )]
    public class PublishedPipelineResource : PublishedSubResource<IPipelineState>, IPipelineResource
    {
        /// <summary>
        /// This parameterless constructor exists for XML serialization. Populated published
        /// instances are created through CreatePublishedResource.
        /// </summary>
        [ForXmlSerializationOnly]
        public PublishedPipelineResource()
        {
        }

        public static PublishedPipelineResource CreatePublishedResource( PipelineResource source, IResourceTagsProvider tagsProvider )
        {
            var publishedPipeline = CreatePublishedResource<PublishedPipelineResource>( source, tagsProvider );
            return publishedPipeline;
        }

        protected override IJsonDataSerializer<IPipelineState> JsonDataSerializer => PipelineJsonDataSerializer.Instance;

        public override IEnumerable<IResourcePointer> GetResourcePointers()
        {
            // A new provider graph is created on every call, and all references found in the
            // current Data are returned from it.
            return CreatePipelineResourcePointersProvider().GetAllReferences( Data );
        }


        private PipelineResourcePointersProvider CreatePipelineResourcePointersProvider()
        {
            // In the nesting order, the step schema builder combines the REST schema provider and
            // the calculation column generator with the transform settings. The calculation
            // templates deserialize metadata through a factory whose validator uses a text
            // provider.
            return new PipelineResourcePointersProvider(
                new PipelineDependentPipelineResourcePointersProvider(
                    new StepResourcePointersProvider(
                        new StepSchemaBuilder(
                            new SchemaTransformsBuilder(
                                new RestSchemaProvider(),
                                new CalculationSchemaColumnGenerator() ),
                            new StepTransformSettings() ),
                        new ObmeDor.CalculationTemplates.CalculationTemplates(
                            new CalculationTemplateMetadataModelDeserializer(
                                new MCalculationTemplateMetadataModelDeserializer(),
                                new CalculationTemplateMetadataModelFactory(
                                    new CalculationTemplateResourceValidator( new CalculationTemplateTextProvider() ) ) ) ) ),
                    new LoaderDependenciesProvider() ) );
        }


        /// <summary>
        /// These explicit interface members map the inherited Data and Properties onto the modeller
        /// resource interface.
        /// </summary>
        IPipelineState IModellerResource<IPipelineState>.Data => Data;
        
        ResourceProperties IModellerResource<IPipelineState>.Properties => Properties;
    }
}
