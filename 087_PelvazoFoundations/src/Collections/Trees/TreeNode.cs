using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Collections.Trees
{
    /// <summary>Walks of trees made of <see cref="ITreeNode{T}"/>.</summary>
    public static class TreeNode
    {
        /// <summary>The node, then each child's subtree in order.</summary>
        public static IEnumerable<T> PreOrder<T>(this T node) where T : ITreeNode<T>
        {
            if (node == null) yield break;
            var stack = new Stack<T>();
            stack.Push(node);
            while (stack.Count > 0)
            {
                var current = stack.Pop();
                yield return current;
                var children = current.Children;
                if (children == null) continue;
                foreach (var child in children.Reverse())
                    stack.Push(child);
            }
        }

        /// <summary>Each child's subtree in order, then the node.</summary>
        public static IEnumerable<T> PostOrder<T>(this T node) where T : ITreeNode<T>
        {
            if (node == null) return Enumerable.Empty<T>();
            return PostOrderOf(node);
        }

        private static IEnumerable<T> PostOrderOf<T>(T node) where T : ITreeNode<T>
        {
            foreach (var child in node.Children ?? Enumerable.Empty<T>())
            foreach (var descendant in PostOrderOf(child))
                yield return descendant;
            yield return node;
        }

        /// <summary>Whether the node has no children.</summary>
        public static bool IsLeaf<T>(this ITreeNode<T> node) => node.Children == null || !node.Children.Any();

        /// <summary>The nodes without children in the node's subtree (the node itself when it has none), from the left.</summary>
        public static IEnumerable<T> Leaves<T>(this T node) where T : ITreeNode<T>
            => node.PreOrder().Where(n => n.IsLeaf());

        /// <summary>Every node of the forest: each top node's subtree in pre-order.</summary>
        public static IEnumerable<T> PreOrderTree<T>(this ITree<T> tree) where T : ITreeNode<T>
            => (tree.RootNodes ?? Enumerable.Empty<T>()).SelectMany(PreOrder);

        /// <summary>
        /// The forest level by level: the top nodes, then all their children, and so on down to the deepest level
        /// (each level from the left).
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Levels<T>(this ITree<T> tree) where T : ITreeNode<T>
        {
            var level = (tree.RootNodes ?? Enumerable.Empty<T>()).ToList();
            while (level.Count > 0)
            {
                yield return level;
                level = level.SelectMany(n => n.Children ?? Enumerable.Empty<T>()).ToList();
            }
        }

        /// <summary>The nodes without children of the whole forest, from the left.</summary>
        public static IEnumerable<T> TreeLeaves<T>(this ITree<T> tree) where T : ITreeNode<T>
            => tree.PreOrderTree().Where(n => n.IsLeaf());

        /// <summary>
        /// The forest of the nodes that match: a node that doesn't match is left out and its matching descendants
        /// take its place under its nearest matching ancestor.
        /// </summary>
        public static ITree<TreeNode<T>> Where<T>(this ITree<T> tree, Func<T, bool> predicate) where T : ITreeNode<T>
        {
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));
            IEnumerable<T> Matching(T node) =>
                predicate(node) ? new[] { node } : (node.Children ?? Enumerable.Empty<T>()).SelectMany(Matching);
            IEnumerable<T> MatchingChildren(T node) => (node.Children ?? Enumerable.Empty<T>()).SelectMany(Matching);
            return new Forest<TreeNode<T>>(
                (tree.RootNodes ?? Enumerable.Empty<T>()).SelectMany(Matching).Select(n => new TreeNode<T>(n, MatchingChildren)).ToList());
        }

        /// <summary>The values of the nodes.</summary>
        public static IEnumerable<T> Values<T>(this IEnumerable<TreeNode<T>> nodes) => nodes.Select(n => n.Value);

        private sealed class Forest<T> : ITree<T>
        {
            public Forest(IReadOnlyList<T> rootNodes) => RootNodes = rootNodes;

            public IEnumerable<T> RootNodes { get; }
        }

        /// <summary>A tree node over <paramref name="value"/> whose children are built, when asked for, by <paramref name="children"/>.</summary>
        public static TreeNode<T> AsTreeNode<T>(this T value, Func<T, IEnumerable<T>> children)
            => new TreeNode<T>(value, children);
    }

    /// <summary>A value with child nodes built lazily from a children function.</summary>
    public sealed class TreeNode<T> : ITreeNode<TreeNode<T>>
    {
        private readonly Lazy<IReadOnlyList<TreeNode<T>>> _children;

        public TreeNode(T value, Func<T, IEnumerable<T>> children)
        {
            if (children == null) throw new ArgumentNullException(nameof(children));
            Value = value;
            _children = new Lazy<IReadOnlyList<TreeNode<T>>>(
                () => (children(value) ?? Enumerable.Empty<T>()).Select(c => new TreeNode<T>(c, children)).ToList());
        }

        public T Value { get; }

        public IReadOnlyList<TreeNode<T>> Children => _children.Value;

        IEnumerable<TreeNode<T>> ITreeNode<TreeNode<T>>.Children => Children;
    }
}
