/*
 * Default reference provider that forwards each query to the Resource's own reference methods;
 * ResourceReferenceService seeds its provider stack with the shared Instance.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
    public class ResourceReferenceProvider : IResourceReferenceProvider
    {
        private static ResourceReferenceProvider _instance;
        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public static ResourceReferenceProvider Instance => _instance ?? (_instance = new ResourceReferenceProvider());

        public IReadOnlyList<IResourceReference> GetResourceReferences(Resource resource) => resource.GetResourceReferences();

        public IReadOnlyList<IResourceReference> GetRequiredResourceReferences(Resource resource) => resource.GetRequiredResourceReferences();

        public IEnumerable<IResourceReference> GetPersistedReferences(Resource resource, bool recursive) => resource.GetPersistedReferences(recursive);
    }
}
