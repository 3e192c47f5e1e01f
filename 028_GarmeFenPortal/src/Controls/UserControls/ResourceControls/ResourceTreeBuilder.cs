/*
 * Turns resource references into flat lists of ResourceTreeNode objects linked by Id and ParentId.
 * The static BuildByFolder overloads add the folders between the given resources and their common
 * ancestor, drop duplicates and sort by name, and PruneToRoot then turns any node whose parent is
 * absent into a root. The instance methods build dependency lists: SupportedResources asks the
 * resource service for dependents and makes each one a root. SupportingResources walks each
 * resource's persisted references depth-first, giving nodes fresh ids so that one resource can sit
 * under several parents. Both filter through ShouldShowResource and sort by granularity, then
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    [InstancePerDependency(As = new[] {typeof (IResourceTreeBuilder)})]
    public class ResourceTreeBuilder : IResourceTreeBuilder
    {
        readonly IInsecureResourceService resourceService;
        readonly IResourceVisibilityFilters resourceVisibilityFilters;

        public ResourceTreeBuilder(IInsecureResourceService insecureResourceService, IResourceVisibilityFilters resourceVisibilityFilters)
        {
            resourceService = insecureResourceService;
            this.resourceVisibilityFilters = resourceVisibilityFilters;
        }

        public static IReadOnlyCollection<T> BuildByFolder<T>(IEnumerable<IResourceReference> references) where T : ResourceTreeNode, new()
        {
            // Only usable references feed the ancestor search; the ancestors it returns are
            // filtered for usability again after they are merged in.
            IEnumerable<IResourceReference> additionalParentReferences = GetParentResourcesToCommonAncestor(references.Where(r => r.IsUsable));
            return PruneToRoot(references.Concat(additionalParentReferences)
                                         .Distinct()
                                         .Where(r => r.IsUsable)
                                         .Select(BuildTreeNode<T>)
                                         .OrderBy(n => n.Name)
                                         .ToArray());
        }

        public static IReadOnlyCollection<T> BuildByFolder<T>(IEnumerable<KeyValuePair<IResourceReference, string>> references) where T : ResourceTreeNode, new()
        {
            IEnumerable<IResourceReference> additionalParentReferences = GetParentResourcesToCommonAncestor(references.Keys().Where(r => r.IsUsable));
            // Added ancestors get a null status, so BuildTreeNode leaves their Status as the empty
            // string.
            return PruneToRoot(references.Concat(additionalParentReferences.Select(pr => new KeyValuePair<IResourceReference, string>(pr, null)))
                                         .DistinctBy(r => r.Key.Id)
                                         .Select(kv => BuildTreeNode<T>(kv.Key, kv.Value))
                                         .OrderBy(n => n.Name)
                                         .ToArray());
        }

        public IReadOnlyCollection<ResourceTreeNode> SupportingResourcesRecursive(Guid resourceId)
        {
            // Seeding the path with the root id lets the walk stop at a reference that loops back
            // to the starting resource.
            return SupportingResources(new ResourceReference<Resource>(resourceId), null, new[] { resourceId }, true);
        }

        public IReadOnlyCollection<ResourceTreeNode> SupportingResources(Guid resourceId)
        {
            return SupportingResources(new ResourceReference<Resource>(resourceId), null, new[] { resourceId }, false);
        }

        public IReadOnlyCollection<ResourceTreeNode> SupportedResourcesRecursive(Guid resourceId)
        {
            return SupportedResources(new ResourceReference<Resource>(resourceId), true);
        }

        public IReadOnlyCollection<ResourceTreeNode> SupportedResources(Guid resourceId)
        {
            return SupportedResources(new ResourceReference<Resource>(resourceId), false);
        }

        IReadOnlyCollection<ResourceTreeNode> SupportedResources(IResourceReference reference, bool recursive)
        {
            List<ResourceTreeNode> trees = new List<ResourceTreeNode>();

            foreach (ResourceProperties resourceProperties in resourceService.GetDependentResourceProperties(Organization.Current.TypedId, reference.Id, recursive)
                                                                             .Where(ShouldShowResource))
            {
                ResourceTreeNode node = BuildTreeNode<ResourceTreeNode>(new ResourceReference<Resource>(resourceProperties.Id));
                // Every dependent becomes a root, so the result is a flat list rather than a
                // nested tree.
                node.ParentId = null;
                trees.Add(node);
            }

            // Node ids equal resource ids and every parent is null here, so a resource returned
            // more than once collapses to one entry.
            return trees.Distinct(new ResourceTreeNodeEqualityComparer<ResourceTreeNode>())
                        .OrderBy(n => n.GranularityOrder)
                        .ThenBy(n => n.Name)
                        .ToArray();
        }

        IReadOnlyCollection<ResourceTreeNode> SupportingResources(IResourceReference reference, Guid? parentId, IEnumerable<Guid> resourceParentIds, bool recurse)
        {
            // Ensure the resource properties object is fresh, as it is cached
            reference.RefreshFromPersistence();

            List<ResourceTreeNode> nodes = new List<ResourceTreeNode>();
            foreach (IResourceReference supportedResource in reference.ResourceForRead.GetPersistedReferences(false).Where(rr => ShouldShowResource(rr.ResourceProperties)))
            {
                // Ensure the resource object is fresh, as it is cached
                supportedResource.RefreshFromPersistence();

                // A fresh id for each node, instead of the resource id, lets the same resource
                // appear under different parents without clashing ids; parentId links the node to
                // the caller's node, or is null at the top level.
                ResourceTreeNode supportedResourceNode = BuildTreeNode<ResourceTreeNode>(supportedResource, Guid.NewGuid(), parentId);
                // A resource already on the current path becomes a leaf marked with an ellipsis
                // and is not expanded, which ends cycles. For example, if A references B and B
                // references A, the path is [A, B] when A is met again, so B gets the child
                // "A...".
                if (resourceParentIds.Contains(supportedResource.Id))
                {
                    supportedResourceNode.Name += "...";
                    nodes.Add(supportedResourceNode);
                    continue;
                }

                nodes.Add(supportedResourceNode);
                if (recurse)
                {
                    // Append yields a new sequence, so the path grows only along this branch and
                    // siblings do not see each other's ancestors.
                    nodes.AddRange(SupportingResources(supportedResource, supportedResourceNode.Id, resourceParentIds.Append(supportedResource.Id), true));
                }
            }

            // Under one parent, a resource referenced twice keeps a single node, because the
            // comparer matches on resource id and parent id.
            return nodes.Distinct(new ResourceTreeNodeEqualityComparer<ResourceTreeNode>())
                        .OrderBy(n => n.GranularityOrder)
                        .ThenBy(n => n.Name)
                        .ToArray();
        }

        bool ShouldShowResource(ResourceProperties resourceProperties)
        {
            // Null properties are hidden, and a resource must pass both the access check and the
            // visibility check.
            return resourceProperties != null && resourceVisibilityFilters.CanAccess(resourceProperties) && resourceVisibilityFilters.IsVisible(resourceProperties);
        }

        private static IReadOnlyCollection<T> PruneToRoot<T>(IReadOnlyCollection<T> nodes) where T : ResourceTreeNode, new()
        {
            // A node whose ParentId matches no Id in the set becomes a root, and nodes that
            // already have no parent stay unchanged. Each node scans the whole set, and the
            // collection is changed in place and returned.
            foreach (T node in nodes)
            {
                if (nodes.None(n => node.ParentId == n.Id))
                {
                    node.ParentId = null;
                }
            }

            return nodes;
        }

        private static T BuildTreeNode<T>(IResourceReference reference, string status) where T : ResourceTreeNode, new()
        {
            T node = BuildTreeNode<T>(reference);

            // A null status keeps the empty Status that the node was built with.
            if (status != null)
            {
                node.Status = status;
            }
            return node;
        }

        public static T BuildTreeNode<T>(IResourceReference reference) where T : ResourceTreeNode, new()
        {
            // Folder trees key each node by its resource id and link it to the resource's own
            // parent.
            return BuildTreeNode<T>(reference, reference.Id, reference.ResourceForRead.ParentId);
        }

        private static T BuildTreeNode<T>(IResourceReference reference, Guid nodeId, Guid? parentId) where T : ResourceTreeNode, new()
        {
            // GranularityOrder drives the sort of dependency lists; the icon path and name come
            // from the view entry registered for the resource's type name.
            T node = new T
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
                         IconPath = ResourceViewIndex.Static[reference.ResourceTypeName].IconPath(reference.ResourceProperties),
                         IconName = ResourceViewIndex.Static[reference.ResourceTypeName].IconName(reference.ResourceProperties)
                     };
            return node;
        }

        private static IEnumerable<IResourceReference> GetParentResourcesToCommonAncestor(IEnumerable<IResourceReference> references)
        {
            // Ancestors that have more of the given references among their direct children come
            // first.
            return ResourceAncestry.Create(references)
                                   .NonCommonAncestors
                                   .OrderByDescending(r => r.ResourceForRead.GetChildResources().Select(res => new ResourceReference<Resource>(res)).Intersect(references).Count());
        }

        #region ResourceTreeNodeEqualityComparer
        // Two nodes are equal when they share a resource id and a parent id, and a null parent
        // matches only another null parent. The hash mixes in the parent only when one is present,
        // so equal nodes hash alike.
        class ResourceTreeNodeEqualityComparer<T> : IEqualityComparer<T> where T : ResourceTreeNode
        {
            public bool Equals(T x, T y)
            {
                if (x.ResourceId != y.ResourceId)
                {
                    return false;
                }
                if (x.ParentId != y.ParentId)
                {
                    return false;
                }
                if (x.ParentId != null && y.ParentId != null)
                {
                    return x.ParentId == y.ParentId;
                }
                return true;
            }

            public int GetHashCode(T obj)
            {
                // Unchecked lets the multiply-and-add wrap on overflow instead of throwing.
                unchecked
                {
                    if (Object.ReferenceEquals(obj, null))
                    {
                        return 0;
                    }

                    int hash = 17;

                    hash = (hash * 29) + obj.ResourceId.GetHashCode();
                    if (obj.ParentId.HasValue)
                    {
                        hash = (hash * 29) + obj.ParentId.GetHashCode();
                    }
                    return hash;
                }
            }
        }
        #endregion
    }
}
