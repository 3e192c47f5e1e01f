/*
 * Answers reference queries through a provider stack kept per async flow and lazily seeded with
 * the default provider; each call uses the stack's current provider, and UseProvider returns the
 * IDisposable from the stack's Override. Filtered queries walk the reference graph depth-first,
 * collecting references of one type. They always follow embedded references and follow the others
 * only when recursive is set.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Pelvazo.Collections;
using Pelvazo.Patterns;
using Pelvazo.Threading;

namespace GarmeFen.Core.Resources
{
    public static class ResourceReferenceService
    {
        /// <summary>
        /// AsyncLocal keeps a separate stack for each async execution flow; a stack first created
        /// inside a child flow is not seen by its parent.
        /// </summary>
        private static readonly AsyncLocal<StateStack<IResourceReferenceProvider>> _resourceReferenceProviderStack = new();

        private static StateStack<IResourceReferenceProvider> ResourceReferenceProviderStack =>
            _resourceReferenceProviderStack.Value ?? (_resourceReferenceProviderStack.Value = new StateStack<IResourceReferenceProvider>(ResourceReferenceProvider.Instance));

        public static IReadOnlyList<IResourceReference> GetResourceReferences(Resource resource) => ResourceReferenceProviderStack.Current.GetResourceReferences(resource);

        public static IReadOnlyList<IResourceReference> GetResourceReferences(Resource resource, ResourceReferenceType referenceType, bool recursive) =>
            GetResourceReferences(resource, ResourceReferenceProviderStack.Current.GetResourceReferences, referenceType, recursive);

        public static IReadOnlyList<IResourceReference> GetRequiredResourceReferences(Resource resource, ResourceReferenceType referenceType, bool recursive) =>
            GetResourceReferences(resource, ResourceReferenceProviderStack.Current.GetRequiredResourceReferences, referenceType, recursive);

        public static IDisposable UseProvider(IResourceReferenceProvider provider) => ResourceReferenceProviderStack.Override(provider);

        private static IReadOnlyList<IResourceReference> GetResourceReferences(Resource resource, Func<Resource, IEnumerable<IResourceReference>> getResourceReferences, ResourceReferenceType referenceType, bool recursive)
        {
            var allReferences = new List<IResourceReference>();

            GetResourceReferences(referenceType, resource, getResourceReferences, allReferences, new HashSet<Guid>(), recursive);

            return allReferences;
        }

        private static void GetResourceReferences(ResourceReferenceType referenceType, Resource resource, Func<Resource, IEnumerable<IResourceReference>> getResourceReferences, List<IResourceReference> allReferences, HashSet<Guid> doNotRecurseOn, bool recursive)
        {
            if (resource == null) return;
            
            // Marking the id before visiting any references makes a cycle back to this resource,
            // or to the start, stop instead of recursing forever.
            doNotRecurseOn.Add(resource.Id);

            foreach (var reference in getResourceReferences(resource))
            {
                // Duplicates are detected by object identity, not by id, so two distinct reference
                // objects to the same target are both kept.
                if (reference.ReferenceType == referenceType && allReferences.None(r => ReferenceEquals(r, reference)))
                    allReferences.Add(reference);

                // Example: if R embeds E and links L, asking for Embedded with recursive false
                // adds E and descends into E, while L is neither added nor followed.
                if (recursive || reference.ReferenceType == ResourceReferenceType.Embedded)
                {
                    if (!doNotRecurseOn.Contains(reference.Id) && reference.ResourceExists)
                        GetResourceReferences(referenceType, reference.ResourceForRead, getResourceReferences, allReferences, doNotRecurseOn, recursive);
                }
            }
        }
    }
}
