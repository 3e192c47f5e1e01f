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
