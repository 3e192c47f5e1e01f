/*
 * Turns resource references into flat lists of tree nodes that link to their parents through
 * ParentId, for two kinds of view. Folder views take the given references plus their ancestors up
 * to the common ancestor, build one node per resource keyed by resource id, and detach any node
 * whose parent is not in the list. Support views use either the resource's persisted references,
 * walked depth-first with a path of visited ids to stop cycles, or the insecure resource service's
 * dependents for the current organization. Support-view results pass an access and visibility
 * filter and are sorted by granularity, then name.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Logging;
using Pelvazo.Web.Core.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public class ResourceTreeBuilder<T> : IResourceTreeBuilder<T> where T : ResourceTreeNode, new()
    {
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly IResourceVisibilityFilters _resourceVisibilityFilters;

        public ResourceTreeBuilder(IInsecureResourceService insecureResourceService, IResourceVisibilityFilters resourceVisibilityFilters)
        {
            _insecureResourceService = insecureResourceService;
            _resourceVisibilityFilters = resourceVisibilityFilters;
        }

        public ICollection<T> BuildByFolder(IEnumerable<IResourceReference> references)
        {
            // Only usable references seed the ancestor search; the usability filter runs again
            // after the merge so unusable inputs are dropped from the nodes as well.
            var parentResources = GetParentResourcesToCommonAncestor(references.Where(r => r.IsUsable));
            // BuildTreeNode(reference) uses the resource id as the node Id, so a child's ParentId
            // matches its parent's node directly; Distinct runs before filtering, so repeated
            // inputs give one node.
            var nodes = references.Concat(parentResources).Distinct().Where(r => r.IsUsable).Select(BuildTreeNode).OrderBy(n => n.Name);
            return PruneToRoot(nodes.ToList());
        }

        public ICollection<T> BuildByFolder(IEnumerable<KeyValuePair<IResourceReference, string>> references)
        {
            var parentResources = GetParentResourcesToCommonAncestor(references.Keys().Where(r => r.IsUsable));
            // Ancestors get a null status so BuildTreeNode keeps the empty default; the caller's
            // pairs come first in the Concat, so DistinctBy on resource id keeps the caller's
            // status when a resource appears in both.
            var nodes = references.Concat(parentResources.Select(pr => new KeyValuePair<IResourceReference, string>(pr, null)))
                .DistinctBy(r => r.Key.Id).Select(kv => BuildTreeNode(kv.Key, kv.Value)).OrderBy(n => n.Name);
            return PruneToRoot(nodes.ToList());
        }

        public IReadOnlyCollection<T> SupportingResourcesRecursive(Guid resourceId)
        {
            // The starting id seeds the visited path, so a reference back to the starting resource
            // is shown with a trailing ellipsis instead of being expanded.
            return SupportingResources(new ResourceReference<Resource>(resourceId), null, resourceId.ToEnumerable(), true);
        }

        public IReadOnlyCollection<T> SupportingResources(Guid resourceId)
        {
            return SupportingResources(new ResourceReference<Resource>(resourceId), null, resourceId.ToEnumerable(), false);
        }

        public IReadOnlyCollection<T> SupportedResourcesRecursive(Guid resourceId)
        {
            return SupportedResources(new ResourceReference<Resource>(resourceId), true);
        }

        public IReadOnlyCollection<T> SupportedResources(Guid resourceId)
        {
            return SupportedResources(new ResourceReference<Resource>(resourceId), false);
        }

        private IReadOnlyCollection<T> SupportedResources(IResourceReference reference, bool recursive)
        {
            var resultNodes = new List<T>();
            // The recursive flag is passed straight to the service, which decides how far
            // dependents are followed; results are limited to Organization.Current.
            var dependencies = _insecureResourceService.GetDependentResourceProperties(Organization.Current.TypedId, reference.Id, recursive);
            foreach (var dependency in dependencies.Where(ShouldShowResource))
            {
                var childNode = BuildTreeNode(new ResourceReference<Resource>(dependency.Id));
                // Clearing ParentId makes the result flat and lets the comparer treat two
                // dependencies with the same resource id as duplicates.
                childNode.ParentId = null;
                resultNodes.Add(childNode);
            }
            return resultNodes.Distinct(new ResourceTreeNodeEqualityComparer()).OrderBy(n => n.GranularityOrder).ThenBy(n => n.Name).ToList();
        }

        private IReadOnlyCollection<T> SupportingResources(IResourceReference reference, Guid? parentId, IEnumerable<Guid> resourceParentIds, bool recurse)
        {
            reference.RefreshFromPersistence();
            var resultNodes = new List<T>();
            foreach (var childReference in reference.ResourceForRead.GetPersistedReferences(false).Where(rr => ShouldShowResource(rr.ResourceProperties)))
            {
                childReference.RefreshFromPersistence();
                // Each node gets a fresh Guid instead of the resource id, so one resource can
                // appear under several parents without node ids clashing; at the top level
                // parentId is null.
                var node = BuildTreeNode(childReference, Guid.NewGuid(), parentId);
                // resourceParentIds holds the ids on the path from the root. Example: A references
                // B and B references A; from A the path is [A], so B is added and expanded with
                // [A, B], then A under B is on the path and becomes a leaf named "A...".
                if (resourceParentIds.Contains(childReference.Id))
                {
                    node.Name += "...";
                    resultNodes.Add(node);
                }
                else
                {
                    resultNodes.Add(node);
                    if (recurse)
                    {
                        // Append returns a new sequence, so each branch carries only its own path
                        // and siblings do not block each other.
                        resultNodes.AddRange(SupportingResources(childReference, node.Id, resourceParentIds.Append(childReference.Id), true));
                    }
                }
            }
            // Because each branch has its own ParentId, the comparer only removes a resource that
            // repeats under the same parent.
            return resultNodes.Distinct(new ResourceTreeNodeEqualityComparer()).OrderBy(n => n.GranularityOrder).ThenBy(n => n.Name).ToList();
        }

        private bool ShouldShowResource(ResourceProperties resourceProperties)
        {
            // Null properties are hidden, and a resource must pass both the access check and the
            // visibility check to be shown.
            return resourceProperties != null && _resourceVisibilityFilters.CanAccess(resourceProperties) && _resourceVisibilityFilters.IsVisible(resourceProperties);
        }

        private static ICollection<T> PruneToRoot(ICollection<T> nodes)
        {
            // Example: X has parent P, P has parent R, and R is absent from the list; P becomes a
            // root and X keeps P.
            foreach (var node in nodes)
            {
                /* If the node's parent is not in the collection, detach it from its parent */
                if (nodes.None(n => node.ParentId == n.Id))
                {
                    node.ParentId = null;
                }
            }
            return nodes;
        }

        private static T BuildTreeNode(IResourceReference reference, string status)
        {
            var returnValue = BuildTreeNode(reference);
            // A null status keeps the empty string set by the node builder, so ancestors added
            // only for structure show no status.
            if (status != null)
            {
                returnValue.Status = status;
            }
            return returnValue;
        }

        protected static T BuildTreeNode(IResourceReference reference)
        {
            return BuildTreeNode(reference, reference.Id, reference.ResourceForRead.ParentId);
        }

        private static T BuildTreeNode(IResourceReference reference, Guid nodeId, Guid? parentId)
        {
            // Name is null when the reference has no name; IconPath is looked up by type name in
            // ResourceViewIndex.Static and computed from the resource's properties.
            var node = new T
            {
                Id = nodeId,
                ParentId = parentId,
                ResourceId = reference.Id,
                Name = reference.Name?.Value,
                Description = reference.ResourceForRead.Description.Value,
                ResourcePath = reference.ResourceForRead.FolderPath,
                ResourceTypeName = reference.ResourceTypeName,
                Status = string.Empty,
                GranularityOrder = (int)reference.ResourceForRead.GetGranularity(),
                IconPath = ResourceViewIndex.Static[reference.ResourceTypeName].IconPath(reference.ResourceForRead.Properties)
            };
            return node;
        }

        /// <summary>
        /// Nodes are equal when they share ResourceId and ParentId, with two missing parents
        /// counting as equal; the node Id is not compared.
        /// </summary>
        private class ResourceTreeNodeEqualityComparer : IEqualityComparer<T>
        {
            public bool Equals(T x, T y)
            {
                if (x.ResourceId == y.ResourceId)
                {
                    var xParent = x.ParentId;
                    var yParent = y.ParentId;
                    if (xParent.HasValue != yParent.HasValue)
                    {
                        return false;
                    }
                    return !xParent.HasValue || xParent.GetValueOrDefault() == yParent.GetValueOrDefault();
                }
                return false;
            }

            public int GetHashCode(T obj)
            {
                // The hash mixes ResourceId and, only when present, ParentId, so nodes that Equals
                // treats as equal always hash the same; the multiply-add may overflow and wraps.
                unchecked // Overflow is fine, just wrap
                {
                    if (obj is null)
                    {
                        return 0;
                    }
                    var hash = 17;
                    hash = hash * 29 + obj.ResourceId.GetHashCode();
                    if (obj.ParentId.HasValue)
                    {
                        hash = hash * 29 + obj.ParentId.GetHashCode();
                    }
                    return hash;
                }
            }
        }

        private static IEnumerable<IResourceReference> GetParentResourcesToCommonAncestor(IEnumerable<IResourceReference> references)
        {
            // Ancestors are ordered by how many of their child resources match the input
            // references, most first; after BuildByFolder's stable sort by Name, this order
            // decides only between ancestors with the same name.
            return ResourceAncestry.Create(references).NonCommonAncestors.OrderByDescending(r =>
            {
                return r.ResourceForRead.GetChildResources().Select(res => new ResourceReference<Resource>(res)).Intersect(references).Count();
            });
        }
    }

    /// <summary>
    /// The out modifier lets a builder of a derived node type be used where a builder of a base
    /// node type is expected; only the four support queries are exposed here.
    /// </summary>
    public interface IResourceTreeBuilder<out T> where T : ResourceTreeNode
    {
        IReadOnlyCollection<T> SupportingResourcesRecursive(Guid resourceId);
        IReadOnlyCollection<T> SupportingResources(Guid resourceId);
        IReadOnlyCollection<T> SupportedResourcesRecursive(Guid resourceId);
        IReadOnlyCollection<T> SupportedResources(Guid resourceId);
    }
}
