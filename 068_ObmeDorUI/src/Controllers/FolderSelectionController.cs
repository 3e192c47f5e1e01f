/*
 * Answers tree-view requests for a folder picker and returns the responses in TypeScript JSON
 * form. Each request passes node ids, depth and search text to a shared TreeViewPopulator,
 * together with a population strategy. Most actions use the injected strategy that excludes system
 * content. The selection variant builds a fresh strategy from the requested node id. GetPath turns
 * a folder id into a path view model.
 */
using System;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Models;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controls.TreeViews;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType.None)]
    [TypeScriptService]
    public class FolderSelectionController : Controller
    {
        private readonly TreeViewPopulator _treeViewPopulator;
        private readonly IUserResourceService _resourceService;
        private readonly NodeAddingSystemContentExcludingFolderFilteredResourcePopulationStrategyFactory _nodeAddingPopulationStrategyFactory;
        /// <summary>
        /// Shared strategy for expansion and search; its RootNodeId is where root population and
        /// search begin.
        /// </summary>
        private readonly ITreeNodePopulationStrategy _populationStrategy;

        public FolderSelectionController(
            SystemContentExcludingFolderFilteredResourcePopulationStrategy populationStrategy,
            TreeViewPopulator treeViewPopulator,
            IUserResourceService resourceService,
            NodeAddingSystemContentExcludingFolderFilteredResourcePopulationStrategyFactory nodeAddingPopulationStrategyFactory)
        {
            _treeViewPopulator = treeViewPopulator;
            _resourceService = resourceService;
            _nodeAddingPopulationStrategyFactory = nodeAddingPopulationStrategyFactory;
            _populationStrategy = populationStrategy;
        }

        /// <summary>
        /// Same as PopulateTreeNode, starting at the shared strategy's root.
        /// </summary>
        public JsonNetResult<TreeViewNodePopulationResponse> PopulateRootTreeNode(int levelsToPopulate) =>
            PopulateTreeNode(_populationStrategy.RootNodeId, levelsToPopulate);

        public JsonNetResult<TreeViewNodePopulationResponse> PopulateRootTreeNodeWithSelection(Guid nodeId, int levelsToPopulate)
        {
            // A new strategy is built per call from the node to select, and the shared strategy is
            // not used. Population starts from this new strategy's own root.
            ITreeNodePopulationStrategy populationStrategy = _nodeAddingPopulationStrategyFactory.Create(nodeId);
            TreeViewNodePopulationResponse response = _treeViewPopulator.PopulateTreeNode(
                populationStrategy,
                populationStrategy.RootNodeId,
                levelsToPopulate, true);
            return JsonNetResult.CreateForTypeScript(response);
        }

        public JsonNetResult<TreeViewNodePopulationResponse> PopulateTreeNode(string nodeId, int levelsToPopulate)
        {
            TreeViewNodePopulationResponse response = _treeViewPopulator.PopulateTreeNode(
                _populationStrategy,
                nodeId,
                levelsToPopulate, true);
            return JsonNetResult.CreateForTypeScript(response);
        }

        /// <summary>
        /// Search always starts from the shared strategy's root, whatever nodes the client has
        /// expanded.
        /// </summary>
        public JsonNetResult<TreeViewNodePopulationResponse> Search(string searchExpression)
        {
            TreeViewNodePopulationResponse response = _treeViewPopulator.Search(
                _populationStrategy,
                _populationStrategy.RootNodeId,
                searchExpression);
            return JsonNetResult.CreateForTypeScript(response);
        }

        public JsonNetResult<FolderPathViewModel> GetPath(Guid nodeId)
        {
            // Loads the folder through GetForWrite and maps it into a path view model via Safe.
            var folderPath =
                _resourceService.GetForWrite<Folder>(nodeId)
                    .Safe(f => new FolderPathViewModel(f));
            return JsonNetResult.CreateForTypeScript(folderPath);
        }
    }
}
