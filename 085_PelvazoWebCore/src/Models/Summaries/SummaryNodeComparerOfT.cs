/*
 * Defines two comparers for summary nodes of type T. The abstract base leaves only IsMatch to
 * subclasses. It treats any pair as the same, lets subclasses override only child ordering
 * (unordered by default), and wraps conflicts in ConflictNode<T>; it refuses to build difference
 * nodes. The null comparer is a singleton that matches nothing, never reports two nodes as the
 * same, and throws when asked for either kind of display node.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries;

// Base comparer with defaults
public abstract class SummaryNodeComparer<T> : ISummaryNodeComparer<T>, IComparer<T> where T : ISummaryNode
{
    public abstract MatchConfidence IsMatch(T from, T to);

    /// <summary>
    /// Returns true for every pair and is not virtual, so subclasses cannot override it.
    /// </summary>
    public bool AreSame(T from, T to) => true;

    /// <summary>
    /// The only virtual default here, so child ordering is the one default a subclass can change.
    /// </summary>
    public virtual bool AreChildrenOrdered(T node) => false;

    public CompareChildren ChildComparison(T node) => CompareChildren.Individually;

    /// <summary>
    /// Throws for every pair, naming T so the failing node type shows in the message.
    /// </summary>
    public IDifferenceDisplayNode CreateDifferenceNode(T from, T to, IReadOnlyCollection<ISummaryNode> comparedChildren) =>
        throw new InvalidOperationException($"Cannot create difference for '{typeof(T).FullName}' nodes");

    /// <summary>
    /// Builds the conflict node from all versions plus the already compared children.
    /// </summary>
    public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<T> versions, IReadOnlyCollection<ISummaryNode> comparedChildren) =>
        new ConflictNode<T>(versions, comparedChildren);
}

// Null object — returns no-match for all nodes
public class NullSummaryNodeComparer<T> : ISummaryNodeComparer<T>, IComparer<T> where T : ISummaryNode
{
    /// <summary>
    /// Shared instance; the private constructor below keeps it the only one.
    /// </summary>
    public static readonly ISummaryNodeComparer<T> Instance = new NullSummaryNodeComparer<T>();

    private NullSummaryNodeComparer() {}

    public MatchConfidence IsMatch(T from, T to) => MatchConfidence.None;
    public bool AreSame(T from, T to) => false;
    public bool AreChildrenOrdered(T node) => false;
    public CompareChildren ChildComparison(T node) => CompareChildren.Individually;

    /// <summary>
    /// Both display-node factories throw, so this comparer supports neither differences nor
    /// conflicts.
    /// </summary>
    public IDifferenceDisplayNode CreateDifferenceNode(T from, T to, IReadOnlyCollection<ISummaryNode> comparedChildren) =>
        throw new InvalidOperationException($"Nodes of type {typeof(T).Name} are not comparable");

    public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<T> versions, IReadOnlyCollection<ISummaryNode> comparedChildren) =>
        throw new InvalidOperationException($"Nodes of type {typeof(T).Name} are not comparable");
}
