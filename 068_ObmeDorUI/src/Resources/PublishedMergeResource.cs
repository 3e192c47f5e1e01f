/*
 * Published counterpart of the merge resource: it keeps IMergeState data, uses the same JSON
 * serializer, and reports its references through MergeResourcePointersProvider, so published and
 * working copies yield identical pointer lists for the same data.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources
{
    [ResourceTypeInfo(typeof(PublishedMergeResourceTypeInfo))]
    public class PublishedMergeResource : PublishedSubResource<IMergeState>
    {
        [ForXmlSerializationOnly]
        public PublishedMergeResource()
        {
        }

        /// <summary>
        /// Wraps the generic base factory so callers can publish a MergeResource without naming the
        /// type argument.
        /// </summary>
        public static PublishedMergeResource CreatePublishedResource(MergeResource source, IResourceTagsProvider tagsProvider)
        {
            return CreatePublishedResource<PublishedMergeResource>(source, tagsProvider);
        }

        protected override IJsonDataSerializer<IMergeState> JsonDataSerializer =>
            MergeJsonDataSerializer.Instance;

        public override IEnumerable<IResourcePointer> GetResourcePointers()
        {
            var resourcePointersProvider = new MergeResourcePointersProvider();
            return resourcePointersProvider.GetResourcePointers(Data);
        }
    }
}
