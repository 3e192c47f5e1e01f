using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources.Serialization;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// A common pipeline definition (the shared column list of a common output step template), stored
    /// through the common pipeline JSON serializer and published as PublishedCommonPipelineDefinitionResource.
    /// </summary>
    [ResourceTypeInfo(typeof(TypeInfo.CommonPipelineDefinitionResourceTypeInfo))]
    public class CommonPipelineDefinitionResource : ModellerResource<ICommonPipelineDefinitionState>,
        ICommonPipelineDefinitionResource,
        IPublishableResource
    {
        protected override IJsonDataSerializer<ICommonPipelineDefinitionState> JsonDataSerializer =>
            CommonPipelineDefinitionJsonDataSerializer.Instance;

        public IPublishedResource CreatePublishedResource(IResourceTagsProvider tagsProvider) =>
            PublishedCommonPipelineDefinitionResource.CreatePublishedResource(this, tagsProvider);

        ICommonPipelineDefinitionState ICommonPipelineDefinitionResource.Data => Data;
    }
}
