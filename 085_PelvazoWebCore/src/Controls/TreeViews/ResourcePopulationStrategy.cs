using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core.Controls.TreeViews
{
    /// <summary>
    /// The Web Forms resource explorer's tree, as the current user sees it: the root holds the user's root folders, a
    /// resource its children; a search lists the node's descendants whose name matches the search expression (a
    /// pattern, ignoring case). Resources the user can't access or see are left out; a level gives at most one
    /// resource more than the child limit, so the tree can tell there are more.
    /// </summary>
    public class ResourcePopulationStrategy : TreeNodePopulationStrategy
    {
        public ResourcePopulationStrategy(IResourceViewIndex resourceViewIndex,
                                          IResourceBlobUrlResolver resourceBlobUrlResolver,
                                          IResourceVisibilityFilters resourceVisibilityFilters,
                                          ResourceTreeHelper resourceTreeHelper,
                                          TreeViewChildLimit treeViewChildLimit)
        {
            ResourceViewIndex = resourceViewIndex;
            ResourceBlobUrlResolver = resourceBlobUrlResolver;
            ResourceVisibilityFilters = resourceVisibilityFilters;
            ResourceTreeHelper = resourceTreeHelper;
            TreeViewChildLimit = treeViewChildLimit;
        }

        protected IResourceViewIndex ResourceViewIndex { get; }

        protected IResourceBlobUrlResolver ResourceBlobUrlResolver { get; }

        protected IResourceVisibilityFilters ResourceVisibilityFilters { get; }

        protected ResourceTreeHelper ResourceTreeHelper { get; }

        protected TreeViewChildLimit TreeViewChildLimit { get; }

        public override string RootNodeId => "Resource Explorer";

        public override string RootTreeViewNodeType => typeof(ResourceTreeNode).FullName;

        public override TreeViewNode CreateRootNode()
        {
            return new ResourceTreeNode
            {
                NodeId = RootNodeId,
                ImageContentPath = ResourceViewIndex["Folder"].IconPath(null),
            };
        }

        protected override IEnumerable<TreeViewNode> FetchNodeChildren(string nodeId, SearchContext searchContext, bool forceRefresh)
        {
            var resourceId = nodeId == RootNodeId ? Guid.Empty : new Guid(nodeId);
            return SearchResourceProperties(searchContext, resourceId).Select(CreateTreeNode).ToList();
        }

        /// <summary>The resources under the node (<see cref="Guid.Empty"/> for the root) the tree lists.</summary>
        protected virtual IEnumerable<ResourceProperties> SearchResourceProperties(SearchContext searchContext, Guid nodeId)
        {
            var resourceService = CurrentUserResourceService.Static;
            IEnumerable<ResourceProperties> properties;
            if (searchContext.IsEmpty)
            {
                properties = nodeId == Guid.Empty
                    ? resourceService.GetRootResourceProperties(Organization.Current)
                    : resourceService.SearchChildResourceProperties(nodeId);
            }
            else
            {
                var searchRegex = new Regex(searchContext.SearchExpression, RegexOptions.IgnoreCase, TimeSpan.FromSeconds(1));
                properties = (nodeId == Guid.Empty
                                 ? resourceService.SearchAllResourceProperties(Organization.Current.TypedId)
                                 : resourceService.SearchDescendantResourceProperties(nodeId))
                             .Where(p => p != null && searchRegex.IsMatch(p.Name.Value));
            }

            return properties.Where(p => p != null && ResourceVisibilityFilters.CanAccess(p) && ResourceVisibilityFilters.IsVisible(p))
                             .Take(TreeViewChildLimit.Value + 1);
        }

        protected virtual TreeViewNode CreateTreeNode(ResourceProperties properties)
        {
            return ResourceTreeHelper.CreateExplorerTreeNode(properties, ResourceBlobUrlResolver, ResourceViewIndex);
        }
    }
}
