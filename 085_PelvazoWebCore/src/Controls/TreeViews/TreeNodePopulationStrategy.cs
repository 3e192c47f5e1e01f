using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Web.Core.Controls.TreeViews
{
    /// <summary>
    /// The base of the Web Forms tree views' population strategies (resource explorers, dimension tree): a strategy
    /// names its root and fetches one node's children; the tree's web service asks for them node by node, and a
    /// search is a fetch narrowed by the search context.
    /// </summary>
    public abstract class TreeNodePopulationStrategy : ITreeNodePopulationStrategy
    {
        /// <summary>Each instance has its own id: a page keeps its strategy under it and the web service finds it by it.</summary>
        public string PopulationStrategyId { get; } = Guid.NewGuid().ToString();

        public abstract string RootNodeId { get; }

        public abstract string RootTreeViewNodeType { get; }

        public virtual bool RootNodeVisible => true;

        public abstract TreeViewNode CreateRootNode();

        /// <summary>The node's own children, narrowed by the search context when it is not empty.</summary>
        protected abstract IEnumerable<TreeViewNode> FetchNodeChildren(string nodeId, SearchContext searchContext, bool forceRefresh);

        /// <summary>
        /// A node's children; the nodes carry no parent, so the children of a deeper level are asked for by their own
        /// node ids. No level asked for gives no nodes.
        /// </summary>
        public IEnumerable<TreeViewNode> FetchNodeChildren(string nodeId, int levelsToPopulate, SearchContext searchContext, bool forceRefresh)
        {
            return levelsToPopulate < 1
                ? Enumerable.Empty<TreeViewNode>()
                : FetchNodeChildren(nodeId, searchContext ?? SearchContext.Empty, forceRefresh);
        }

        public virtual IEnumerable<TreeViewNode> Search(string nodeId, SearchContext searchContext)
        {
            return FetchNodeChildren(nodeId, searchContext, forceRefresh: false);
        }

        public virtual bool IgnoreChildLimit(string nodeId) => false;
    }
}
