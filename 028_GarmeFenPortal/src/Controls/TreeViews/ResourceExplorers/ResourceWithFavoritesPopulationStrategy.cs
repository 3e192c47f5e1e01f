/*
 * Adds a favorites folder to the resource explorer tree. FetchNodeChildren routes on the node id:
 * the favorites id is answered by FetchFavoriteNodes, and every other id goes to the base
 * strategy. The favorites folder node is prepended only to the root's children. Each favorite
 * comes from ResourceTreeHelper.GetFavoritesProperties and is turned into a ResourceTreeNode whose
 * icon comes from the view indexed by its resource type name.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Controls.TreeViews;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.TreeViews.ResourceExplorers
{
    public class ResourceWithFavoritesPopulationStrategy : ResourcePopulationStrategy
    {
        /// <summary>
        /// The same string is the folder's NodeId and the key that FetchNodeChildren compares
        /// against, so both must stay equal.
        /// </summary>
        public const string FavoritesNodeId = "Resource Explorer Favorites";

        public ResourceWithFavoritesPopulationStrategy(
            IResourceViewIndex resourceViewIndex,
            IResourceBlobUrlResolver resourceBlobUrlResolver,
            IResourceVisibilityFilters resourceVisibilityFilters,
            ResourceTreeHelper resourceTreeHelper,
            Core.Settings.New.TreeViewChildLimit treeViewChildLimit) :
                base(resourceViewIndex, resourceBlobUrlResolver, resourceVisibilityFilters, resourceTreeHelper, treeViewChildLimit)
        {
        }

        protected override IEnumerable<TreeViewNode> FetchNodeChildren(string nodeId, SearchContext searchContext, bool forceRefresh)
        {
            // This check runs before the base call, so searchContext and forceRefresh have no
            // effect on the favorites list.
            if (nodeId == FavoritesNodeId)
                return FetchFavoriteNodes();

            var treeViewNodes = base.FetchNodeChildren(nodeId, searchContext, forceRefresh);
            if (nodeId != RootNodeId)
                return treeViewNodes;

            // The folder goes first, so root children [A, B] become [Favorites, A, B].
            return treeViewNodes.Prepend(CreateFavoriteRootNode());
        }

        private IEnumerable<TreeViewNode> FetchFavoriteNodes()
        {
            // ToList runs the projection once, so each node's Guid id is fixed within this result.
            return ResourceTreeHelper.GetFavoritesProperties().Select(this.CreateFavoriteNode).ToList();
        }

        private static TreeViewNode CreateFavoriteRootNode()
        {
            return new TreeViewNode
            {
                Text = TreeViewText.Label_Favorites,
                NodeId = FavoritesNodeId,
                CssClass = "resource-explorer-favorites",
                ToolTip = TreeViewText.Tooltip_Favorites,
                ClientClickScript = "return false;",
                ImageContentPath = PortalContent.Pages_Images_Star_svg,
                ExtendedProperties = { AutoExpand = true }
            };
        }

        private TreeViewNode CreateFavoriteNode(ResourceProperties properties)
        {
            var resourceView = ResourceViewIndex[ResourceTypeManager.GetResourceType(properties.ResourceType).Name];

            return new ResourceTreeNode
            {
                Text = properties.Name.Value,
                NodeId = System.Guid.NewGuid().ToString(),
                ToolTip = properties.Description.Value,
                ImageContentPath = resourceView.IconPath(properties),
                ResourceId = properties.Id.ToString(),
                ResourceType = properties.ResourceType,
                DefaultCultureName = properties.Name.DefaultCultureValue,
                LocalizedResourceTypeName = ResourceTypeManager.GetLocalizedResourceTypeName(properties.ResourceType),
                Populated = true
            };
        }
    }
}
