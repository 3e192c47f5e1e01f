/*
 * Converts resource references between their domain form and the serialization model. Only the id
 * and the default-culture name are written out, so reading a reference back yields a name built
 * from that single string.
 */
#nullable enable
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.SerializationModels;

namespace GarmeFen.Core.Resources.SerializationModels
{
    public static class ResourceReferenceConverter
    {
        public static ResourceReference ToSerializedReference(this IResourcePointer reference)
        {
            return new ResourceReference
            {
                ResourceId = reference.Id,
                Name = reference.Name.DefaultCultureValue
            };
        }

        public static Resources.ResourceReference<TResource> ToDomainReference<TResource>(this ResourceReference reference)
            where TResource : Resources.Resource
        {
            return new Resources.ResourceReference<TResource>(reference.ResourceId, new LocalizableString(reference.Name));
        }
        
        public static IResourceReference ToDomainReference(this ResourceReference reference)
        {
            // Without a type argument, the reference is typed to the base Resource class.
            return new Resources.ResourceReference<Resources.Resource>(reference.ResourceId, new LocalizableString(reference.Name));
        }
    }
}
