/*
 * Strategy for filling a tree view: it names and builds the root node, fetches a node's children
 * to a given depth, optionally forcing a refresh, searches from a node, and says which nodes
 * ignore the child limit.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;

namespace Pelvazo.Web.Core.Controls.TreeViews 
{
    public interface ITreeNodePopulationStrategy
    {
        string PopulationStrategyId { get; }
        string RootNodeId { get; }
        string RootTreeViewNodeType { get; }
        bool RootNodeVisible { get; }
        TreeViewNode CreateRootNode();
        IEnumerable<TreeViewNode> FetchNodeChildren(string nodeId, int levelsToPopulate, SearchContext searchContext, bool forceRefresh);
        IEnumerable<TreeViewNode> Search(string nodeId, SearchContext searchContext);
        bool IgnoreChildLimit(string nodeId);
    }
}
