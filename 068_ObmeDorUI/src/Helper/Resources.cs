/*
 * Extension helpers for the resource tree. Two of them walk up a resource's parents to the nearest
 * ancestor whose type matches a resource type; one reads typed extended properties with a default;
 * one reads the domain id from extended properties. The walks compare ResourceType with the type's
 * short Name and prefer a cached parent resource, falling back to parent properties when the
 * parent is not loaded.
 */
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources;
using Pelvazo.Primitives;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Helper
{
    public static class ResourceHelper
    {
        /// <summary>
        /// The starting resource counts too: if it already has the wanted type, the loop is
        /// skipped.
        /// </summary>
        public static Maybe<TResource> FindResourceInAncestors<TResource>(
            this Resource currentResource, IContextualResourceService insecureResourceService)
            where TResource : Resource
        {
            var currentResourceProperties = currentResource.Properties;

            while (currentResourceProperties.ResourceType != typeof(TResource).Name)
            {
                if (currentResourceProperties.Parent.HasValueCached)
                {
                    currentResource = currentResourceProperties.Parent.Value;
                    currentResourceProperties = currentResourceProperties.Parent.Value.Properties;
                }
                else
                {
                    // Only the properties move here, so currentResource stays at the last resource
                    // actually loaded during the walk.
                    currentResourceProperties = currentResourceProperties.ParentProperties;
                }

                // Reaching the top of the chain without a match gives None.
                if (currentResourceProperties is null)
                {
                    return Maybe.None<TResource>();
                }
            }

            // Re-reads the match through the resource service. If that gives null, the last loaded
            // resource in the walk is returned if it is a TResource, otherwise None.
            var returnResource = (TResource)insecureResourceService.GetResourceForRead(currentResourceProperties.Id);
            if (returnResource is null && currentResource is not TResource)
            {
                return Maybe.None<TResource>();
            }

            return returnResource ?? (TResource) currentResource;
        }

        public static Maybe<ResourceProperties> FindResourcePropertiesInAncestors<TResource>(
            this ResourceProperties currentResourceProperties)
            where TResource : Resource
        {
            while (currentResourceProperties is not null && currentResourceProperties.ResourceType != typeof(TResource).Name)
            {
                // This is the same walk as above but over properties only; it ends on a match or
                // when the chain runs out at null.
                currentResourceProperties = currentResourceProperties.Parent.HasValueCached ? currentResourceProperties.Parent.Value.Properties : currentResourceProperties.ParentProperties;
            }

            return MaybeEx.Maybe(currentResourceProperties);
        }
    }

    public static class ResourcePropertiesHelper
    {
        /// <summary>
        /// Returns the stored value when one is present and of type T, and otherwise a new T. For
        /// example, a stored value of another type also yields new T().
        /// </summary>
        public static T OfTypeOrDefault<T>(
            this SerializableUnknownType<object> extendedProperties)
            where T : new()
        {
            if (extendedProperties is { HasValue: true } && extendedProperties.Value is T castContent)
            {
                return castContent;
            }

            return new();
        }

        /// <summary>
        /// Gets the domain ID of this resource.
        /// </summary>
        public static DomainObjectId GetDomainObjectId(this ResourceProperties resourceProperties)
        {
            // The cast assumes the extended properties hold an IModellerResourceProperties; a
            // value of another type makes it throw InvalidCastException.
            var extendedProperties = (IModellerResourceProperties)resourceProperties.ExtendedProperties.Value!;
            var domainId = extendedProperties.DomainId;
            return new DomainObjectId(domainId);
        }
    }

}
