/*
 * Converts rich text between its domain and serialized forms. The HTML content passes through
 * unchanged, and each referenced resource is converted by ResourceReferenceConverter under the
 * same key.
 */
using System.Linq;

using GarmeFen.Core.Resources.SerializationModels;
using Pelvazo.Collections;

namespace GarmeFen.Resources.RichTextObjects.SerializationModel
{
    internal static class RichTextObjectConversion
    {
        public static RichText ToSerializedRichTextObject(this RichTextObject domain) =>
            new RichText
            {
                Content = domain.ContentHtml,
                ReferencedResources = domain.ResourceReferenceStorage.ToSortedDictionary(r => r.Key, r => ResourceReferenceConverter.ToSerializedReference(r.Value))
            };

        public static RichTextObject ToDomainRichTextObject(this RichText serialized) =>
            new RichTextObject
            {
                ContentHtml = serialized.Content,
                ResourceReferenceStorage = new SerializableDictionary<System.Guid, Core.Resources.IResourceReference>(serialized.ReferencedResources.ToDictionary(r => r.Key, r => ResourceReferenceConverter.ToDomainReference(r.Value)))
            };
    }
}
