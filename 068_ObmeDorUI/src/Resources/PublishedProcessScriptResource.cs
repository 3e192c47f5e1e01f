/*
 * Published snapshot of a process script sub-resource, created from a ProcessScriptResource and
 * serialized as JSON by the process script serializer. After deserialization it copies the
 * resource name back into the script data, and it reports resource pointers found in that data.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources
{
    [ResourceTypeInfo(typeof(PublishedProcessScriptResourceTypeInfo))]
    public class PublishedProcessScriptResource : PublishedSubResource<IMutableProcessScriptState>
    {
        [ForXmlSerializationOnly]
        public PublishedProcessScriptResource()
        {

        }

        public static PublishedProcessScriptResource CreatePublishedResource(ProcessScriptResource source, IResourceTagsProvider tagsProvider)
        {
            return CreatePublishedResource<PublishedProcessScriptResource>(source, tagsProvider);
        }

        protected override void OnDeserializeJson()
        {
            // The resource's default-culture name is written into Data.Name, so the deserialized
            // script state carries the same name as the published resource.
            Data.Name = Name.DefaultCultureValue;
        }

        protected override IJsonDataSerializer<IMutableProcessScriptState> JsonDataSerializer => ProcessScriptJsonDataSerializer.Instance;

        public override IEnumerable<IResourcePointer> GetResourcePointers()
        {
            return new ProcessScriptReferenceProvider().GetResourcePointers(Data);
        }
    }
}
