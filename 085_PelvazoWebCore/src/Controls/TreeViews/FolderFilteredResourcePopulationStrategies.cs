/*
 * Builds the folder selection tree. It has three parts: a filter fixed to Folder without system
 * content, a variant that opens the path to a selected node, and a factory that finds that path.
 * The factory looks up the node's ancestry through the user's resource service and gives the
 * ancestor ids to the strategy. While the tree is built, every node whose id is among them is
 * marked to auto-expand and is filled with its children at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core.Controls.TreeViews
{
    /// <summary>
    /// The folder selection tree (068's FolderSelectionController): folders and the resources that can hold one,
    /// without the system's own content.
    /// </summary>
    public class SystemContentExcludingFolderFilteredResourcePopulationStrategy : SystemContentExcludingFilteredResourcePopulationStrategy
    {
        /// <summary>
        /// The wanted types are fixed to Folder, so folders and the resources that can contain them
        /// are shown, and everything else is hidden.
        /// </summary>
        public SystemContentExcludingFolderFilteredResourcePopulationStrategy(IResourceViewIndex resourceViewIndex,
                                                                              IResourceBlobUrlResolver resourceBlobUrlResolver,
                                                                              IResourceVisibilityFilters resourceVisibilityFilters,
                                                                              ResourceTreeHelper resourceTreeHelper,
                                                                              TreeViewChildLimit treeViewChildLimit)
            : base(resourceViewIndex, resourceBlobUrlResolver, resourceVisibilityFilters, resourceTreeHelper, treeViewChildLimit, new[] { typeof(Folder) })
        {
        }
    }

    /// <summary>
    /// <see cref="SystemContentExcludingFolderFilteredResourcePopulationStrategy"/> opened at a selected node: each
    /// ancestor of the node is auto-expanded with its children loaded, so a population from the root holds the
    /// selected node however deep it lies.
    /// </summary>
    public class NodeAddingSystemContentExcludingFolderFilteredResourcePopulationStrategy : SystemContentExcludingFolderFilteredResourcePopulationStrategy
    {
        private readonly HashSet<Guid> _ancestorIds;

        public NodeAddingSystemContentExcludingFolderFilteredResourcePopulationStrategy(IEnumerable<Guid> ancestorIds,
                                                                                        IResourceViewIndex resourceViewIndex,
                                                                                        IResourceBlobUrlResolver resourceBlobUrlResolver,
                                                                                        IResourceVisibilityFilters resourceVisibilityFilters,
                                                                                        ResourceTreeHelper resourceTreeHelper,
                                                                                        TreeViewChildLimit treeViewChildLimit)
            : base(resourceViewIndex, resourceBlobUrlResolver, resourceVisibilityFilters, resourceTreeHelper, treeViewChildLimit)
        {
            // The set materializes the ids once and checks each node in constant time; duplicate
            // ids collapse into one.
            _ancestorIds = new HashSet<Guid>(ancestorIds);
        }

        protected override TreeViewNode CreateTreeNode(ResourceProperties properties)
        {
            var treeNode = base.CreateTreeNode(properties);
            // A node whose id is not in the set is returned exactly as the base built it.
            if (_ancestorIds.Contains(properties.Id))
            {
                treeNode.ExtendedProperties.AutoExpand = true;
                // The children are fetched eagerly with an empty search context and added before
                // Populated is set, so the node is marked as filled only once its children are in
                // place.
                treeNode._children.AddRange(FetchNodeChildren(treeNode.NodeId, 1, SearchContext.Empty, false));
                treeNode.Populated = true;
            }
            return treeNode;
        }
    }

    /// <summary>
    /// Makes the folder selection tree for a selected node (a folder id); an unknown node opens no ancestors.
    /// </summary>
    public class NodeAddingSystemContentExcludingFolderFilteredResourcePopulationStrategyFactory
    {
        /// <summary>
        /// Used only to look up the selected node's ancestry; the other fields are passed through
        /// unchanged to each strategy.
        /// </summary>
        private readonly IUserResourceService _resourceService;
        private readonly IResourceViewIndex _resourceViewIndex;
        private readonly IResourceBlobUrlResolver _resourceBlobUrlResolver;
        private readonly IResourceVisibilityFilters _resourceVisibilityFilters;
        private readonly ResourceTreeHelper _resourceTreeHelper;
        private readonly TreeViewChildLimit _treeViewChildLimit;

        public NodeAddingSystemContentExcludingFolderFilteredResourcePopulationStrategyFactory(IUserResourceService resourceService,
                                                                                               IResourceViewIndex resourceViewIndex,
                                                                                               IResourceBlobUrlResolver resourceBlobUrlResolver,
                                                                                               IResourceVisibilityFilters resourceVisibilityFilters,
                                                                                               ResourceTreeHelper resourceTreeHelper,
                                                                                               TreeViewChildLimit treeViewChildLimit)
        {
            _resourceService = resourceService;
            _resourceViewIndex = resourceViewIndex;
            _resourceBlobUrlResolver = resourceBlobUrlResolver;
            _resourceVisibilityFilters = resourceVisibilityFilters;
            _resourceTreeHelper = resourceTreeHelper;
            _treeViewChildLimit = treeViewChildLimit;
        }

        public ITreeNodePopulationStrategy Create(Guid nodeId)
        {
            // An unknown node gives null properties and so no ancestors, and the tree then opens
            // with nothing expanded. The ids stay a lazy query until the strategy's constructor
            // copies them into its set.
            var ancestorIds = _resourceService.GetResourceProperties(nodeId)?.AncestryProperties.Select(p => p.Id) ?? Enumerable.Empty<Guid>();
            return new NodeAddingSystemContentExcludingFolderFilteredResourcePopulationStrategy(ancestorIds, _resourceViewIndex, _resourceBlobUrlResolver, _resourceVisibilityFilters, _resourceTreeHelper, _treeViewChildLimit);
        }
    }
}
