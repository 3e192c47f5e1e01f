using System.Collections.Generic;

namespace Pelvazo.Collections.Trees
{
    /// <summary>A node that knows its children; <see cref="TreeNode"/> walks trees of such nodes.</summary>
    public interface ITreeNode<out T>
    {
        IEnumerable<T> Children { get; }
    }

    /// <summary>A node that knows its children and its parent (null at the top).</summary>
    public interface IBiTreeNode<out TNode, out TParent> : ITreeNode<TNode>
    {
        TParent Parent { get; }
    }

    /// <summary>A node whose children and parent are nodes of its own type.</summary>
    public interface IBiTreeNode<out T> : IBiTreeNode<T, T>
    {
    }

    /// <summary>A forest: the nodes at its top.</summary>
    public interface ITree<out T>
    {
        IEnumerable<T> RootNodes { get; }
    }
}
