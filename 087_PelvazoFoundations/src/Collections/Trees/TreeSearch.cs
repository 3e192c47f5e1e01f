using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Collections.Trees
{
    /// <summary>
    /// A node of a searched tree: the node's value, whether it matches the search, whether something
    /// below it does, and its kept children (those that match or lead to a match).
    /// </summary>
    public interface ISearchNode<out T> : ITreeNode<ISearchNode<T>>
    {
        T Value { get; }
        bool MatchesPredicate { get; }
        bool DescendantMatchesPredicate { get; }
    }

    public static class TreeSearch
    {
        /// <summary>The nodes as the top nodes of a forest.</summary>
        public static ITree<T> AsTree<T>(this IEnumerable<T> rootNodes) where T : ITreeNode<T>
            => new Forest<T>(rootNodes.ToList());

        /// <summary>
        /// The tree cut down to the nodes that match and the ancestors that lead to them; a node
        /// that neither matches nor has a matching descendant is left out with its subtree.
        /// </summary>
        public static ITree<ISearchNode<T>> Search<T>(this ITree<T> tree, Func<T, bool> predicate) where T : ITreeNode<T>
            => new Forest<ISearchNode<T>>(Kept(tree.RootNodes, predicate));

        private static List<ISearchNode<T>> Kept<T>(IEnumerable<T> nodes, Func<T, bool> predicate) where T : ITreeNode<T>
        {
            var kept = new List<ISearchNode<T>>();
            foreach (var node in nodes ?? Enumerable.Empty<T>())
            {
                var children = Kept(node.Children, predicate);
                var matches = predicate(node);
                if (matches || children.Count > 0)
                {
                    kept.Add(new SearchNode<T>(node, matches, children.Count > 0, children));
                }
            }
            return kept;
        }

        private sealed class SearchNode<T> : ISearchNode<T>
        {
            public SearchNode(T value, bool matches, bool descendantMatches, IReadOnlyList<ISearchNode<T>> children)
            {
                Value = value;
                MatchesPredicate = matches;
                DescendantMatchesPredicate = descendantMatches;
                Children = children;
            }

            public T Value { get; }
            public bool MatchesPredicate { get; }
            public bool DescendantMatchesPredicate { get; }
            public IEnumerable<ISearchNode<T>> Children { get; }
        }

        private sealed class Forest<T> : ITree<T>
        {
            public Forest(IReadOnlyList<T> rootNodes) => RootNodes = rootNodes;

            public IEnumerable<T> RootNodes { get; }
        }
    }
}
