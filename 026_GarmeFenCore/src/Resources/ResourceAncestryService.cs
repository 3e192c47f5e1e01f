/*
 * Walks up a resource's parent chain and turns it into a separator-joined path. Ancestors are
 * fetched one at a time through a properties provider and yielded nearest first. The path methods
 * reverse that order and append the resource itself, using either default-culture or localized
 * names. Instance methods use the injected resource service, while the static overload accepts any
 * provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autofac.AttributeExtensions;

using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;

using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Core.Resources
{
    [SingleInstance(As = new[]{ typeof(IResourceAncestryService) })]
    public class ResourceAncestryService : IResourceAncestryService
    {
        private IInsecureResourceService insecureResourceService;

        public static IResourceAncestryService Instance;

        public ResourceAncestryService(IInsecureResourceService insecureResourceService)
        {
            this.insecureResourceService = insecureResourceService;
        }

        public ResourceProperties ParentProperties(ResourceProperties resourceProperties)
        {
            // Returns the nearest ancestor, or null when the resource is null or has no parent.
            return AncestryProperties(resourceProperties).FirstOrDefault();
        }

        public IEnumerable<ResourceProperties> AncestryProperties(ResourceProperties resourceProperties)
        {
            return AncestryProperties(resourceProperties, insecureResourceService);
        }

        // This is an iterator, so no lookup runs and no exception is thrown until the caller
        // enumerates the result.
        public static IEnumerable<ResourceProperties> AncestryProperties(ResourceProperties resourceProperties, IResourcePropertiesProvider resourceService)
        {
            if (resourceProperties == null)
                yield break;

            var ancestryIds = new HashSet<Guid>();

            var parentReference = resourceProperties.Parent;
            // The chain ends at a missing parent reference or a parent id of Guid.Empty.
            while (parentReference != null && parentReference.Id != Guid.Empty)
            {
                var parentProperties = resourceService.GetResourceProperties(parentReference.Id);
                // When a parent id cannot be resolved, the walk stops quietly, so callers may get
                // only part of the chain.
                if (parentProperties == null)
                    yield break;
                // Catches parent loops. The starting resource's id is not in the set, so if A's
                // parent is B and B's parent is A, the walk yields B and then A before throwing
                // when it reaches B again.
                if (ancestryIds.Contains(parentProperties.Id))
                    throw new ResourceCircularReferenceException(parentProperties.Id);
                ancestryIds.Add(parentProperties.Id);
                parentReference = parentProperties.Parent;
                yield return parentProperties;
            }
        }

        public string ParentPath(ResourceProperties resourceProperties)
        {
            return ResourcePath(ParentProperties(resourceProperties));
        }

        public string ResourcePath(ResourceProperties resourceProperties)
        {
            return ResourcePath(resourceProperties, name => name.DefaultCultureValue);
        }

        public string LocalizedParentPath(ResourceProperties resourceProperties)
        {
            return LocalizedResourcePath(ParentProperties(resourceProperties));
        }

        public string LocalizedResourcePath(ResourceProperties resourceProperties)
        {
            return ResourcePath(resourceProperties, name => name.Value);
        }

        private string ResourcePath(ResourceProperties resourceProperties, Func<LocalizableString, string> getNameValue)
        {
            // Example: for Child, the ancestors come out as [Parent, Root]. Reversing gives [Root,
            // Parent], and appending Child gives Root, Parent, Child, joined with
            // ResourcePath.Separator.
            return AncestryProperties(resourceProperties)
                .Reverse()
                .Concat(resourceProperties.Maybe())
                .Select(r => getNameValue(r.Name))
                .Join(GarmeFen.Core.Resources.ResourcePath.Separator);
        }
    }
}
