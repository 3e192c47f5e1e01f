/*
 * Extension methods for walking filter trees and dispatching on their nodes, where each node is
 * either a leaf clause (TLeaf) or a clause group. Match and Switch test a node's runtime type,
 * leaf first, and hand it to the matching delegate. ClauseGroups and Clauses run Match over a
 * post-order walk to collect only one kind of node. The read-only and the mutable node interfaces
 * each get a parallel set of the same operations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;

namespace ObmeDor.Core.DomainModel.Pipelines.Filter {

  public static class FilterNodeExtensions {
        /// <summary>
        /// Post-order visits children before their parent, so nested groups come before the groups
        /// that contain them and the root comes last. Each node maps to an optional value, None for
        /// clauses. SelectMany flattens those values, so only groups remain.
        /// </summary>
        public static IEnumerable<IReadOnlyClauseGroup<TLeaf>> ClauseGroups<TLeaf>(this IReadOnlyFilterNode<TLeaf> rootNode) {
            return rootNode.PostOrder().SelectMany(node => node.Match(
                clause  => Maybe.None<IReadOnlyClauseGroup<TLeaf>>(),
                group   => MaybeEx.Maybe(group)
            ));
        }

        /// <summary>
        /// Same walk as ClauseGroups, but it keeps leaves. For example, a root holding clause A and
        /// then group G with clause B is visited as A, B, G, root, so this yields A, B in
        /// left-to-right order.
        /// </summary>
        public static IEnumerable<TLeaf> Clauses<TLeaf>(this IReadOnlyFilterNode<TLeaf> rootNode) {
            return rootNode.PostOrder().SelectMany(node => node.Match(
                clause  => MaybeEx.Maybe(clause),
                group   => Maybe.None<TLeaf>()
            ));
        }

        /// <summary>
        /// Mutable counterpart of ClauseGroups. The yielded items are the tree's own group nodes
        /// typed as mutable, which is how FilterSettingsBase finds groups to edit.
        /// </summary>
        public static IEnumerable<IMutableClauseGroup<TLeaf>> ClauseGroups<TLeaf>(this IMutableFilterNode<TLeaf> rootNode) {
            return rootNode.PostOrder().SelectMany(node => node.Match(
                clause  => Maybe.None<IMutableClauseGroup<TLeaf>>(),
                group   => MaybeEx.Maybe(group)
            ));
        }

        /// <summary>
        /// Mutable counterpart of Clauses; FilterSettingsBase uses it to find clauses at any depth
        /// by Id.
        /// </summary>
        public static IEnumerable<TLeaf> Clauses<TLeaf>(this IMutableFilterNode<TLeaf> rootNode) {
            return rootNode.PostOrder().SelectMany(node => node.Match(
                clause  => MaybeEx.Maybe(clause),
                group   => Maybe.None<TLeaf>()
            ));
        }

        [Pure]
        public static TResult Match<TLeaf, TResult>(this IReadOnlyFilterNode<TLeaf> node, [InstantHandle] Func<TLeaf, TResult> clause, [InstantHandle] Func<IReadOnlyClauseGroup<TLeaf>, TResult> group) {

            // The TLeaf case is tested first, so a node type implementing both TLeaf and the group
            // interface is treated as a clause. Type patterns never match null, so a null node
            // falls to default and throws, just like a node of an unknown kind.
            switch(node) {
                case TLeaf clauseNode            : return clause(clauseNode);
                case IReadOnlyClauseGroup<TLeaf> groupNode: return group(groupNode);
                default                                   : throw new ArgumentOutOfRangeException(nameof(node));
            }
        }

        /// <summary>
        /// Side-effecting twin of Match, with the same case order and the same throw for null or
        /// unknown nodes.
        /// </summary>
        public static void Switch<TLeaf>(this IReadOnlyFilterNode<TLeaf> node, [InstantHandle] Action<TLeaf> clause, [InstantHandle] Action<IReadOnlyClauseGroup<TLeaf>> group) {

            switch(node) {
                case TLeaf clauseNode            : clause(clauseNode);
                    break;
                case IReadOnlyClauseGroup<TLeaf> groupNode: group(groupNode);
                    break;
                default                                   : throw new ArgumentOutOfRangeException(nameof(node));
            }
        }

        [Pure]
        public static TResult Match<TLeaf, TResult>(this IMutableFilterNode<TLeaf> node, [InstantHandle] Func<TLeaf, TResult> clause, [InstantHandle] Func<IMutableClauseGroup<TLeaf>, TResult> group) {

            // Same dispatch as the read-only Match, but the group delegate receives the mutable
            // group interface.
            switch(node) {
                case TLeaf clauseNode            : return clause(clauseNode);
                case IMutableClauseGroup<TLeaf> groupNode: return group(groupNode);
                default                                   : throw new ArgumentOutOfRangeException(nameof(node));
            }
        }

        public static void Switch<TLeaf>(this IMutableFilterNode<TLeaf> node, [InstantHandle] Action<TLeaf> clause, [InstantHandle] Action<IMutableClauseGroup<TLeaf>> group) {

            switch(node) {
                case TLeaf clauseNode              : clause(clauseNode);
                    break;                
                case IMutableClauseGroup<TLeaf> groupNode: group(groupNode);
                    break;
                default                                   : throw new ArgumentOutOfRangeException(nameof(node));
            }
        }
  }
}
