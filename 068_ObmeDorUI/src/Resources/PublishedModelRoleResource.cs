/*
 * Published snapshot of a model role sub-resource, created from a ModelRoleResource through the
 * shared generic CreatePublishedResource helper. Its role data is serialized as JSON by the model
 * role serializer. The references it requires and the pointers it exposes are both computed from
 * that data.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources
{
    [ResourceTypeInfo(typeof(PublishedModelRoleResourceTypeInfo))]
    public class PublishedModelRoleResource : PublishedSubResource<IModelRoleState>, IModelRoleResource
    {
        /// <summary>
        /// This parameterless constructor exists for XML deserialization only; published instances
        /// come from CreatePublishedResource.
        /// </summary>
        [ForXmlSerializationOnly]
        public PublishedModelRoleResource()
        {

        }

        public static PublishedModelRoleResource CreatePublishedResource(ModelRoleResource source, IResourceTagsProvider tagsProvider)
        {
            return CreatePublishedResource<PublishedModelRoleResource>(source, tagsProvider);
        }

        protected override IJsonDataSerializer<IModelRoleState> JsonDataSerializer => ModelRoleJsonDataSerializer.Instance;

        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
        {
            // The references are copied into an array so the result can be returned as a read-only
            // list.
            return new ModelRoleResourceReferencesProvider().GetAllReferences(Data).ToArray();
        }

        public override IEnumerable<IResourcePointer> GetResourcePointers()
        {
            // The pointer provider wraps a fresh references provider, so pointers are derived from
            // the same reference walk over the role data.
            return new ModelRoleResourcePointersProvider(new ModelRoleResourceReferencesProvider()).GetAllReferences(Data);
        }
    }
}
