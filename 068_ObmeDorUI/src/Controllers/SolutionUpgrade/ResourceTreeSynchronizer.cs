/*
 * Removes resources from a destination tree that have no counterpart in a source tree, matching
 * siblings by their name-conflict key. It walks down into container resources whose counterpart
 * exists. Deletion goes through the repository, child lists come from the resource service, and
 * type info decides whether a matched resource is descended into.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public class ResourceTreeSynchronizer : IResourceTreeSynchronizer
    {
        private readonly IInsecureResourceService _insecureResourceService;

        private readonly IResourceTypeInfoManager  _resourceTypeInfoManager;

        private readonly IResourceRepository _resourceRepository;

        public ResourceTreeSynchronizer(IInsecureResourceService     insecureResourceService,
                                        IResourceTypeInfoManager        resourceTypeInfoManager,
                                        IResourceRepository          resourceRepository)
        {
            _insecureResourceService        = insecureResourceService;
            _resourceTypeInfoManager        = resourceTypeInfoManager;
            _resourceRepository             = resourceRepository;
        }

        /// <summary>
        /// Returns the deleted resources depth-first in destination order. With source {A
        /// containing x} and destination {A containing x and y, B}, y is deleted while A is visited
        /// and B afterwards, giving [y, B].
        /// </summary>
        public IReadOnlyList<Resource> DeleteDestinationResourcesNotInSource(IEnumerable<Resource> sourceResources, IEnumerable<Resource> destinationResources)
        {
            Dictionary<string, Resource> sourceResourcesDict =
                sourceResources.ToDictionarySafe(r => r.NameConflictKey);

            List<Resource> deleted = new List<Resource>();

            foreach (Resource destinationResource in destinationResources)
            {
                var destinationResourceType =_resourceTypeInfoManager.GetTypeInfo(destinationResource.ResourceTypeName);

                var sourceResourceOfSameType = sourceResourcesDict.Get(destinationResource.NameConflictKey);

                // An unmatched resource is deleted as a whole and is not descended into, so its
                // children are not listed separately in the result.
                if (sourceResourceOfSameType == null)
                {
                    deleted.Add(destinationResource);

                    _resourceRepository.Delete(destinationResource);

                    continue;
                }

                // Matched non-container resources are kept unchanged. For containers, the children
                // of the destination and of its matched source are compared by a recursive call
                // using the same rule.
                if (destinationResourceType.IsContainer)
                {
                    var destinationChildren = _insecureResourceService.SearchChildResources(destinationResource.Id)
                                                                      .ToList();

                    var deletedChildren = DeleteDestinationResourcesNotInSource(_insecureResourceService
                                                                                      .SearchChildResources(sourceResourceOfSameType.Id)
                                                                                      .ToList()
                                                                              , destinationChildren);

                    deleted.AddRange(deletedChildren);
                }
            }

            return deleted;
        }
    }
}
