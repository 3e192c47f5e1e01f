using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Security;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
    public static class ResourceCollectionOperations
    {
        /// <summary>
        /// Checks only the top-level resources of the given set against the destination's direct
        /// children. Nested children are not compared.
        /// </summary>
        public static IEnumerable<Resource> GetTopLevelConflicts(this IEnumerable<Resource> resources, Resource destination)
        {
            // The second argument passes an empty sequence of resources to
            // DirectlyPreparedResourceSet.
            DisconnectedResourceSet resourceSet = new DisconnectedResourceSet(new DirectlyPreparedResourceSet(resources, Enumerable.Empty<Resource>()));
            var conflicts = new List<Resource>();
            GetConflicts(resourceSet.RootResources, conflicts, destination, recursive: false);
            return conflicts;
        }

        /// <summary>
        /// Gets the resources that will conflict in the destination folder if moved there.  Returns a <see cref="Resource"/> because  <see cref="PersistedProperties"/> contains lots of cultures that create the results of this method to include the name culture that didn't conflict.
        /// </summary>
        /// <param name="destination">The folder to move the resources to.</param>
        public static IEnumerable<Resource> GetConflicts(this IEnumerable<Guid> resourceIds, Resource destination)
        {
            return new DisconnectedResourceSet(new WithDescendantsPreparedResourceSet(resourceIds)).GetConflicts(destination);
        }

        /// <summary>
        /// Gets the resources that will conflict in the destination folder if moved there.  Returns a <see cref="Resource"/> because  <see cref="PersistedProperties"/> contains lots of cultures that create the results of this method to include the name culture that didn't conflict.
        /// </summary>
        /// <param name="destination">The folder to move the resources to.</param>
        public static IEnumerable<Resource> GetConflicts(this DisconnectedResourceSet resourceSet, Resource destination)
        {
            var conflicts = new List<Resource>();
            GetConflicts(resourceSet.RootResources, conflicts, destination, recursive: true);
            return conflicts;
        }

        /// <summary>
        /// Names are matched on NameConflictKey. When a name matches, the children of the moved
        /// item are checked against the children of the existing item with that name, and so on
        /// down.
        /// </summary>
        private static void GetConflicts(IEnumerable<DisconnectedResourceItem<Resource>> dResources, List<Resource> conflicts, Resource destination, bool recursive)
        {
            Dictionary<string, Resource> existingNameResourceDictionary;
            // The destination's children are read as the system user, so conflicts are found even
            // with items the caller cannot see.
            using (new SystemUserContext())
            {
                //Ensures a ToDictionary is currently free from duplicate keys
                existingNameResourceDictionary = destination.GetChildResources().ToDictionarySafe(r => r.NameConflictKey);
            }
            foreach (var dResource in dResources)
            {
                if (existingNameResourceDictionary.ContainsKey(dResource.Resource.NameConflictKey))
                {
                    // Some types can be pasted over without a warning in Workbench.  For instance QueryDesigner.
                    if (IsConflictingResource(dResource.Resource))
                    {
                        // The existing destination item is recorded, not the item being moved.
                        conflicts.Add(existingNameResourceDictionary[dResource.Resource.NameConflictKey]);
                    }

                    // The recursion goes on even when the type may be pasted over, because its
                    // children can still conflict.
                    if (recursive && dResource.Children.Any())
                    {
                        GetConflicts(dResource.Children, conflicts, existingNameResourceDictionary[dResource.Resource.NameConflictKey], recursive);
                    }
                }
            }
        }

        /// <summary>
        /// Types marked CanBePastedWithoutConflict are never reported as conflicts.
        /// </summary>
        internal static bool IsConflictingResource(Resource resource)
        {
            var typeInfo = ResourceTypeInfoManager.Instance.GetTypeInfo(resource.GetType());
            return !typeInfo.CanBePastedWithoutConflict;
        }
    }
}
