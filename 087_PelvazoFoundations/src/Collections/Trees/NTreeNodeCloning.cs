// Deep copy of a subtree (written from its caller, 030's ModelMerge, which copies subtrees of one tree into another so
// that the two never share nodes): the values are cloned through ICloneable, the copy has no parent.
using System;

namespace Pelvazo.Collections.Trees
{
    public static class NTreeNodeCloning
    {
        public static NTreeNode<T> CloneRecursive<T>(this NTreeNode<T> node) where T : ICloneable
        {
            var copy = new NTreeNode<T>(node.NodeValue == null ? default(T) : (T)node.NodeValue.Clone());
            foreach (var child in node.Children)
            {
                copy.AddChild(child.CloneRecursive());
            }
            return copy;
        }
    }
}
