using System.Collections.Generic;

namespace Pelvazo.Collections.Trees
{
    /// <summary>A node that knows its children; <see cref="TreeNode"/> walks trees of such nodes.</summary>
    public interface ITreeNode<out T>
    {
        IEnumerable<T> Children { get; }
    }

    /// <summary>A forest: the nodes at its top.</summary>
    public interface ITree<out T>
    {
        IEnumerable<T> RootNodes { get; }
    }
}
