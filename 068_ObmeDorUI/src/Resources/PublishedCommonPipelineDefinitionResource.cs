/*
 * Published snapshot of a common pipeline definition, serialized through the shared common
 * pipeline definition JSON serializer. The static factory hands the copying of a source resource
 * and its tags to the generic base helper. The explicit interface member exposes the base Data
 * under the interface's state type.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources.Serialization;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources
{
    [ResourceTypeInfo(typeof(TypeInfo.PublishedCommonPipelineDefinitionResourceTypeInfo))]
    public class PublishedCommonPipelineDefinitionResource : PublishedSubResource<ICommonPipelineDefinitionState>, ICommonPipelineDefinitionResource
    {
        /// <summary>
        /// Parameterless constructor required for XML serialization. Other code should use
        /// CreatePublishedResource instead.
        /// </summary>
        [ForXmlSerializationOnly]
        public PublishedCommonPipelineDefinitionResource() { }

        protected override IJsonDataSerializer<ICommonPipelineDefinitionState> JsonDataSerializer
        {
            get
            {
                return CommonPipelineDefinitionJsonDataSerializer.Instance;
            }
        }

        public static PublishedCommonPipelineDefinitionResource CreatePublishedResource(CommonPipelineDefinitionResource source, IResourceTagsProvider tagsProvider)
            => CreatePublishedResource<PublishedCommonPipelineDefinitionResource>(source, tagsProvider);

        //Covariance doesn't work for base class, since input param should be mixed in
        ICommonPipelineDefinitionState ICommonPipelineDefinitionResource.Data => Data;
    }
}
