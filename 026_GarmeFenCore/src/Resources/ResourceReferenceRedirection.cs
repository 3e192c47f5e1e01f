/*
 * Points the resources that depend on one resource at another resource, then saves each of them.
 */
using System.Linq;
using GarmeFen.Core.Persistence;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
    public class ResourceReferenceRedirection : IResourceReferenceRedirection
    {
        private readonly IResourceRepository resourceSaver;

        public ResourceReferenceRedirection(IResourceRepository resourceSaver)
        {
            this.resourceSaver = resourceSaver;
        }

        public void RedirectDependents(Resource oldReferencedResource, Resource newReferencedResource)
        {
            // The list is materialized before any change is made. The new target is excluded so
            // that it is not redirected to reference itself.
            var dependents = oldReferencedResource
                .GetDependentResourcesAsSystem(false)
                .Except(newReferencedResource.ToEnumerable())
                .ToList();

            ResourceHelper.UpdateAllReferences(dependents, oldReferencedResource.Id, newReferencedResource.Properties);

            foreach (var dependent in dependents)
            {
                // Each updated dependent is saved as a new revision through the system save path.
                resourceSaver.SystemSave(dependent, ResourceRevision.CreateNew);
            }

        }
    }
}
