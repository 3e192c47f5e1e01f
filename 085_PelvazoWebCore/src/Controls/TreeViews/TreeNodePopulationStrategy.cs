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
        /// A node's children, levelsToPopulate levels deep: beyond the first level, each child not yet populated gets
        /// its own children (fetched by its node id) in its _children and counts as populated. No level asked for
        /// gives no nodes.
        /// </summary>
        public IEnumerable<TreeViewNode> FetchNodeChildren(string nodeId, int levelsToPopulate, SearchContext searchContext, bool forceRefresh)
        {
            if (levelsToPopulate < 1)
            {
                return Enumerable.Empty<TreeViewNode>();
            }

            var children = FetchNodeChildren(nodeId, searchContext ?? SearchContext.Empty, forceRefresh);
            if (levelsToPopulate == 1)
            {
                return children;
            }

            var nodes = children.ToList();
            foreach (var node in nodes.Where(n => !n.Populated))
            {
                node._children.AddRange(FetchNodeChildren(node.NodeId, levelsToPopulate - 1, searchContext, forceRefresh));
                node.Populated = true;
            }

            return nodes;
        }

        public virtual IEnumerable<TreeViewNode> Search(string nodeId, SearchContext searchContext)
        {
            return FetchNodeChildren(nodeId, searchContext, forceRefresh: false);
        }

        public virtual bool IgnoreChildLimit(string nodeId) => false;
    }
}
