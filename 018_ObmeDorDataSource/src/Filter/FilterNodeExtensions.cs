/*
 * Traverses and dispatches over filter trees built from TLeaf leaves and ClauseGroup inner nodes.
 * Match and Switch pick a handler by a node's runtime type. PostOrder builds on Match to yield
 * every node with children before their group, and ClauseGroups and Clauses narrow that walk to
 * groups or to leaves. Only the root is matched at call time; deeper nodes are visited lazily as
 * the result is enumerated, so each enumeration walks the tree again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace ObmeDor.DataSource.Filter
{
    public static class FilterNodeExtensions
    {
        /// <summary>
        /// Yields children before their group. For a group G holding leaves A and B, the order is
        /// A, B, G. A lone leaf yields only itself. Recursion depth grows with tree depth.
        /// </summary>
        public static IEnumerable<IFilterNode<TLeaf>> PostOrder<TLeaf>(this IFilterNode<TLeaf> rootNode)
            where TLeaf : IFilterNode<TLeaf>
        {
            return rootNode.Match(
                clause => clause.ToEnumerable<IFilterNode<TLeaf>>(),
                group => group.Children
                              .SelectMany(child => child.PostOrder())
                              .Append(group)
            );
        }

        /// <summary>
        /// Keeps only the groups from the post-order walk, so a nested group always comes before
        /// the group that contains it.
        /// </summary>
        public static IEnumerable<ClauseGroup<TLeaf>> ClauseGroups<TLeaf>(this IFilterNode<TLeaf> rootNode)
            where TLeaf : IFilterNode<TLeaf>
        {
            return rootNode.PostOrder()
                           .SelectMany(
                               node => node.Match(
                                   _ => Maybe.None<ClauseGroup<TLeaf>>(),
                                   group => group.Maybe()
                               )
                           );
        }

        /// <summary>
        /// Keeps only the leaves from the post-order walk, in left-to-right order of the children
        /// lists.
        /// </summary>
        public static IEnumerable<TLeaf> Clauses<TLeaf>(this IFilterNode<TLeaf> rootNode)
            where TLeaf : IFilterNode<TLeaf>
        {
            return rootNode.PostOrder()
                           .SelectMany(
                               node => node.Match(
                                   clause => clause.Maybe(),
                                   _ => Maybe.None<TLeaf>()
                               )
                           );
        }

        [Pure]
        public static TResult Match<TLeaf, TResult>(
            this IFilterNode<TLeaf> node,
            [InstantHandle] Func<TLeaf, TResult> clause,
            [InstantHandle] Func<ClauseGroup<TLeaf>, TResult> group)
            where TLeaf : IFilterNode<TLeaf>
        {
            switch (node)
            {
                case TLeaf clauseNode:
                    return clause(clauseNode);

                case ClauseGroup<TLeaf> groupNode:
                    return group(groupNode);

                // A null node, or any IFilterNode that is neither a TLeaf nor a ClauseGroup, falls
                // through to this case and throws ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException(nameof(node));
            }
        }

        /// <summary>
        /// Uses the same dispatch and the same exception as Match, for handlers that return
        /// nothing.
        /// </summary>
        public static void Switch<TLeaf>(
            this IFilterNode<TLeaf> node,
            [InstantHandle] Action<TLeaf> clause,
            [InstantHandle] Action<ClauseGroup<TLeaf>> group)
            where TLeaf : IFilterNode<TLeaf>
        {
            switch (node)
            {
                case TLeaf clauseNode:
                    clause(clauseNode);
                    break;

                case ClauseGroup<TLeaf> groupNode:
                    group(groupNode);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(node));
            }
        }
    }
}
