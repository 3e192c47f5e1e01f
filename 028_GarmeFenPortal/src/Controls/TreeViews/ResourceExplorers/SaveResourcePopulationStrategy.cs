/*
 * Builds the tree shown when choosing where to save a resource, by narrowing the base resource
 * explorer. The base class fetches each node's children, and this class drops system folders and
 * conflict resources from them. Search results are kept only when their parent could hold the
 * resource being saved. Each node is marked populated or auto-expanded from that same containment
 * check and from the destination path ids. Nodes other than the root that are not folders get a
 * save-as placeholder as their first child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controls.TreeViews;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.TreeViews.ResourceExplorers
{
    public class SaveResourcePopulationStrategy : ResourcePopulationStrategy
    {
        /// <summary>
        /// Ids compared with each created node's Id, so every node on the way to the destination
        /// opens on its own.
        /// </summary>
        private IEnumerable<Guid> _idsInDestinationPath;
        private Core.Resources.ResourceProperties _resourceBeingSaved;

        public SaveResourcePopulationStrategy(IEnumerable<Guid> idsInDestinationPath, Core.Resources.ResourceProperties resourceBeingSaved, IResourceViewIndex resourceViewIndex, IResourceBlobUrlResolver resourceBlobUrlResolver, Core.Resources.IResourceVisibilityFilters resourceVisibilityFilters, ResourceTreeHelper resourceTreeHelper, Core.Settings.New.TreeViewChildLimit treeViewChildLimit) : base(resourceViewIndex, resourceBlobUrlResolver, resourceVisibilityFilters, resourceTreeHelper, treeViewChildLimit)
        {
            _idsInDestinationPath = idsInDestinationPath;
            _resourceBeingSaved = resourceBeingSaved;
        }

        public override string RootNodeId
        {
            // A fixed id that is not a Guid; FetchNodeChildren must test for it before anything
            // parses a node id.
            get { return "Save Resource Explorer"; }
        }

        public override string RootTreeViewNodeType
        {
            get { return typeof(ResourceTreeNode).FullName;}
        }

        public override TreeViewNode CreateRootNode()
        {
            return new ResourceTreeNode
            {
                NodeId = RootNodeId,
                ImageContentPath = ResourceViewIndex["Folder"].IconPath(null),
            };
        }

        protected override IEnumerable<TreeViewNode> FetchNodeChildren(string nodeId, SearchContext searchContext, bool forceRefresh) {
            // The filters are lazy LINQ, so each child's properties are looked up only when the
            // result is enumerated.
            var baseResults = base.FetchNodeChildren(nodeId, searchContext, forceRefresh).Cast<ResourceTreeNode>()
                                    .Where(r => !IsSystemContentFolder(r.NodeId))
                                    .Where(r => r.ResourceType != "ConflictResource");
            // The root test comes first because IsFolder parses nodeId as a Guid, which would
            // throw on the root's text id.
            if (nodeId != RootNodeId && !IsFolder(nodeId)) {
                return baseResults.Prepend<TreeViewNode>(new SaveAsPlaceholderTreeNode(nodeId));
            }
            return baseResults;
        }

        private static bool IsSystemContentFolder(string nodeId)
        {
            Core.Resources.ResourceProperties resourceProperties = FetchResourceProperties(nodeId);
            // Only system resources that are folders are hidden; system resources of other types
            // stay in the tree.
            return resourceProperties.SystemResource && IsFolder(resourceProperties);
        }

        private static bool IsFolder(string nodeId) {
            return IsFolder(FetchResourceProperties(nodeId));
        }

        private static bool IsFolder(Core.Resources.ResourceProperties properties) {
            // Resolves the type name to a type and accepts Folder or any type that derives from
            // it.
            return typeof(Core.Resources.Folder).IsAssignableFrom(Core.Resources.ResourceTypeInfoManager.Instance.GetType(properties.ResourceType));
        }

        private static Core.Resources.ResourceProperties FetchResourceProperties(string nodeId) {
            return Core.Resources.SecureResourceService.Static.GetResourceProperties(new Guid(nodeId), Core.Security.User.CurrentUser);
        }

        protected override IEnumerable<Core.Resources.ResourceProperties> SearchResourceProperties(
            SearchContext searchContext, Guid nodeId)
        {
            return base.SearchResourceProperties(searchContext, nodeId)
                       .Where(r => CanContainResourceBeingSaved(r.ParentProperties));
        }

        protected override TreeViewNode CreateTreeNode(Core.Resources.ResourceProperties properties)
        {
            var treeNode = ResourceTreeHelper.CreateExplorerTreeNode(properties, ResourceBlobUrlResolver, ResourceViewIndex);
            // Nodes that cannot hold the resource are marked populated. Non-folders without
            // children that can hold it are marked unpopulated, so their children are still
            // requested and the placeholder is added.
            if (!CanContainResourceBeingSaved(properties))
            {
                treeNode.Populated = true;
            }
            else if (properties.HasChildren == false && !IsFolder(properties))
            {
                treeNode.Populated = false;
            }
            if (ResourceIsInDestinationPath(properties))
            {
                treeNode.ExtendedProperties.AutoExpand = true;
            }
            return treeNode;
        }

        private bool CanContainResourceBeingSaved(Core.Resources.ResourceProperties properties) {
            // A null parent counts as able to hold the resource, so results with no parent
            // properties survive the search filter.
            return properties == null || Core.Resources.ResourceTypeInfoManager.Instance.CanBeDescendantOf(_resourceBeingSaved.ResourceType, properties.ResourceType);
        }

        private bool ResourceIsInDestinationPath(Core.Resources.ResourceProperties properties)
        {
            // For example, with destination ids for folder A and its subfolder B, the nodes for A
            // and B both get AutoExpand, and their siblings do not.
            return _idsInDestinationPath.Any(id => properties.Id == id);
        }
    }
}
