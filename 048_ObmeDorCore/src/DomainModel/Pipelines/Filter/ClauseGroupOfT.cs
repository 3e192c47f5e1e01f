/*
 * Keeps a filter tree of clause groups whose leaves are clauses, in two forms: a mutable
 * ClauseGroup that edits its children and keeps their parent links in step, and a ClauseGroupState
 * with extension methods that walk and branch over a tree's nodes. When a non-root ClauseGroup
 * falls below two children, it dissolves into its parent, and this can repeat up the tree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines.Filter;

public class ClauseGroup<TLeaf> : IMutableClauseGroup<TLeaf>
{
    /// <summary>
    /// Each node added through AddNode, InsertNode or SetChildren gets this group as its parent.
    /// </summary>
    private readonly List<IMutableFilterNode<TLeaf>> _children;

    public ClauseGroup(Guid id)
    {
        _children = [];
        Id = id;
    }

    public ClauseGroup(Guid id, IEnumerable<IMutableFilterNode<TLeaf>> children) : this(id)
    {
        children.ForEach(AddNode);
    }

    public LogicalOperator LogicalOperator { get; private set; }

    public void SetLogicalOperator(LogicalOperator value)
    {
        LogicalOperator = value;
    }

    public IEnumerable<IMutableFilterNode<TLeaf>> Children => _children;

    public IMutableClauseGroup<TLeaf>? Parent { get; private set; }

    public void SetParent(IMutableClauseGroup<TLeaf>? parent)
    {
        Parent = parent;
    }

    public Guid Id { get; }

    public void AddNode(IMutableFilterNode<TLeaf> node)
    {
        _children.Add(node);
        UpdateChild(node);
    }

    /// <summary>
    /// When this group has a parent and `before` is its first child, the node goes into the parent
    /// just ahead of this group rather than inside it.
    /// </summary>
    public void InsertNewNode(IMutableFilterNode<TLeaf> node, IMutableFilterNode<TLeaf> before)
    {
        if (Parent is not null && Children.First() is var first && ReferenceEquals(first, before))
        {
            Parent.InsertNewNode(node, this);
        }
        else
        {
            InsertNode(node, before);
        }
    }

    /// <summary>
    /// If `before` is not a child, IndexOf returns -1 and List.Insert throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void InsertNode(IMutableFilterNode<TLeaf> node, IMutableFilterNode<TLeaf> before)
    {
        _children.Insert(_children.IndexOf(before), node);
        UpdateChild(node);
    }

    private void UpdateChild(IMutableFilterNode<TLeaf> child)
    {
        child.SetParent(this);
    }

    /// <summary>
    /// Example: root R holds [x, G] and G holds [a, b]; removing b leaves G with one child, so
    /// R.Merge(G) gives R [x, a, G] and then [x, a]. R has no parent, so it stays.
    /// </summary>
    public void RemoveNode(IMutableFilterNode<TLeaf> node)
    {
        _children.Remove(node);

        if (_children.Count < 2 && Parent != null)
        {
            Ungroup();
        }
    }

    /// <summary>
    /// The root cannot be dissolved because there is no parent to take its children.
    /// </summary>
    public void Ungroup()
    {
        var parent = Parent;
        
        if (parent == null)
        {
            throw new InvalidOperationException("Cannot remove root group");
        }

        parent.Merge(this);
    }

    /// <summary>
    /// Each child of exParent is placed just ahead of exParent, in order, and its parent is set to
    /// this group. Removing exParent afterwards can dissolve this group too if it then holds fewer
    /// than two children.
    /// </summary>
    public void Merge(IMutableClauseGroup<TLeaf> exParent)
    {
        exParent.Children.ForEach(
            child => InsertNode(child, exParent)
        );
        
        RemoveNode(exParent);
    }

    /// <summary>
    /// Replaces all children at once, without the regrouping that RemoveNode does.
    /// </summary>
    public void SetChildren(IEnumerable<IMutableFilterNode<TLeaf>> clonedChildren)
    {
        _children.Clear();
        
        clonedChildren.ForEach(AddNode);
    }
}

public class ClauseGroupState<TLeaf> : IClauseGroupState<TLeaf> where TLeaf : IClauseNodeState<TLeaf>
{
    public ClauseGroupState(Guid id, IReadOnlyList<IClauseNodeState<TLeaf>> children, LogicalOperator logicalOperator = LogicalOperator.And)
    {
        Id = id;
        Children = children;
        // The operator defaults to And unless the caller passes another.
        LogicalOperator = logicalOperator;
    }

    public Guid Id { get; }
    public LogicalOperator LogicalOperator { get; set; }
    public IReadOnlyList<IClauseNodeState<TLeaf>> Children { get; set; } = null!;
}

public static class ClauseNodeStateExtensions
{
    public static IEnumerable<IClauseGroupState<TLeaf>> ClauseGroups<TLeaf>(
        this IClauseNodeState<TLeaf> rootNode
    ) where TLeaf : IClauseNodeState<TLeaf>
    {
        return
            rootNode.PostOrder()
                .SelectMany(node => node.Match(
                    clause => Maybe.None<IClauseGroupState<TLeaf>>(),
                    Maybe<IClauseGroupState<TLeaf>> (group) => group.Maybe()
                ));
    }

    public static IEnumerable<TLeaf> Clauses<TLeaf>(
        this IClauseNodeState<TLeaf> rootNode
    ) where TLeaf : IClauseNodeState<TLeaf>
    {
        return
            rootNode.PostOrder()
                .SelectMany(node => node.Match(
                    Maybe<TLeaf> (clause) => clause,
                    group => Maybe.None<TLeaf>()
                ));
    }

    /// <summary>
    /// Yields every descendant before its group, so the root comes last; a lone leaf yields only
    /// itself.
    /// </summary>
    public static IEnumerable<IClauseNodeState<TLeaf>> PostOrder<TLeaf>(this IClauseNodeState<TLeaf> node) where TLeaf : IClauseNodeState<TLeaf>
    {
        return node.Match(
            clause => clause.ToEnumerable<IClauseNodeState<TLeaf>>(),
            group =>
            {
                return
                    group.Children
                        .SelectMany(child => child.PostOrder())
                        .Append(node);
            });
    }

    [Pure]
    public static TResult Match<TLeaf, TResult>(
        this IClauseNodeState<TLeaf> node,
        [InstantHandle] Func<TLeaf, TResult> clause,
        [InstantHandle] Func<IClauseGroupState<TLeaf>, TResult> group
    ) where TLeaf : IClauseNodeState<TLeaf>
    {
        // A node is tested as TLeaf first, so a node that is both a leaf and a group counts as a
        // leaf. A node that is neither throws.
        return node switch
        {
            TLeaf t                     => clause(t),
            IClauseGroupState<TLeaf> cg => @group(cg),
            _                           => throw new ArgumentOutOfRangeException(nameof(node))
        };
    }
    
    public static void Switch<TLeaf>(
        this IClauseNodeState<TLeaf> node,
        [InstantHandle] Action<TLeaf> clause,
        [InstantHandle] Action<IClauseGroupState<TLeaf>> group
    ) where TLeaf : IClauseNodeState<TLeaf>
    {
        // Same dispatch order as Match, but for handlers that return nothing.
        switch (node)
        {
            case TLeaf t:
                clause(t);

                break;
            case IClauseGroupState<TLeaf> cg:
                group(cg);

                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(node));
        }
    }
}
