using System.Collections.Generic;

namespace Pelvazo.Collections.Trees
{
    /// <summary>Walks up a tree whose nodes know their parent.</summary>
    public static class BiTreeNode
    {
        /// <summary>The node's parent, its parent's parent, and so on up to the root (nearest first).</summary>
        public static IEnumerable<TParent> Parents<TNode, TParent>(this IBiTreeNode<TNode, TParent> node)
            where TParent : class, IBiTreeNode<TNode, TParent>
        {
            for (var parent = node.Parent; parent != null; parent = parent.Parent)
            {
                yield return parent;
            }
        }
    }
}
