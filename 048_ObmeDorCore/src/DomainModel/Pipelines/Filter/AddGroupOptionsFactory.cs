/*
 * Works out where a new filter group goes and which nodes it takes, given the selected clause ids
 * and the root of a filter tree. A post-order walk folds every node into a NodeCollectionState,
 * which records the first and last selected clause and rejects gaps in the selection or group ids
 * in it. The two clauses are then climbed to their lowest common ancestor. Checks reject
 * selections with fewer than two clauses, selections that cut an existing group, and selections
 * that would only repeat a non-root group. Read-only and mutable trees share the same algorithm
 * through IHelperFunctions adapters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines.Filter;

/// <summary>
/// Registered with Autofac as one shared instance. The class has no fields, so calls do not share
/// data.
/// </summary>
[Autofac.AttributeExtensions.SingleInstance(As = new [] {typeof(IAddGroupOptionsFactory)})]
public class AddGroupOptionsFactory : IAddGroupOptionsFactory
{
    // This overload and the mutable one only pick the helper adapter, so both run the same checks
    // and return the same shape.
    public AddGroupOptions CreateAddGroupOptions<TLeaf>(
        IEnumerable<Guid> nodeIds,
        IReadOnlyFilterNode<TLeaf> rootClauseGroup
    )
        where TLeaf : class, IReadOnlyFilterNode<TLeaf>
    {
        return CreateAddGroupOptions(
            nodeIds,
            rootClauseGroup,
            helperFunctions: new ReadOnlyFilterNodeHelperFunctions<TLeaf>()
        );
    }

    public AddGroupOptions CreateAddGroupOptions<TLeaf>(
        IEnumerable<Guid> nodeIds,
        IMutableFilterNode<TLeaf> rootClauseGroup
    ) where TLeaf : class, IMutableFilterNode<TLeaf> =>
        CreateAddGroupOptions(
            nodeIds,
            rootClauseGroup,
            helperFunctions: new MutableFilterNodeHelperFunctions<TLeaf>()
        );

    private static AddGroupOptions CreateAddGroupOptions<TLeaf, TNode, TParent>(
        IEnumerable<Guid> nodeIds,
        TNode rootClauseGroup,
        IHelperFunctions<TLeaf, TNode, TParent> helperFunctions
    )
        where TLeaf : class, TNode
        where TNode : IFilterNode<TLeaf, TNode, TParent>
        where TParent : TNode, IClauseGroup<TLeaf, TNode, TParent>
    {
        // A group's children are visited before the group itself, so the fold sees clauses in walk
        // order, and consecutiveness is judged in that order. Ids that match no node leave the
        // state unchanged.
        var (_, firstNode, lastNode, _) = Pelvazo.Collections.Trees.TreeNode.PostOrder(rootClauseGroup).Aggregate(
            new NodeCollectionState<TLeaf, TNode, TParent>(nodeIds.ToList(), null, null, false),
            (acc, node) => helperFunctions.Match(
                node,
                matchClause: clause => CollectClause(clause, acc),
                matchGroup: group => CollectGroup(group, acc)
            )
        );

        // Once this passes, both clauses are non-null and distinct, which DiscoverAncestry needs
        // because it dereferences them.
        AssertGroupHasEnoughMembers<TLeaf, TNode, TParent>(firstNode, lastNode);
        var ancestry = DiscoverAncestry<TLeaf, TNode, TParent>(firstNode, lastNode);
        AssertThereAreNoIntersections(firstNode, lastNode, ancestry, helperFunctions);
        AssertGroupDoesNotExist(ancestry);

        var remappedNodes = RemapNodes(ancestry).ToList();
        // The new group is placed in the common ancestor just before the first child being moved,
        // taking that child's place.
        return new AddGroupOptions(
            ParentNodeId: ancestry.CommonAncestor.Id,
            BeforeNodeId: ancestry.CommonAncestorChildForFirstNode.Id,
            NodesToAddToGroup: remappedNodes
        );
    }

    // Takes the ancestor's children from the first-side child up to, but not including, the
    // last-side child, then appends the last-side child. Example: with children A, G, c4,
    // first-side G and last-side c4, the result is [G, c4].
    private static IEnumerable<Guid> RemapNodes<TLeaf, TNode, TParent>(
        NodeAncestry<TLeaf, TNode, TParent> ancestry
    ) where TLeaf : TNode where TNode : IFilterNode<TLeaf, TNode, TParent>
        where TParent : TNode, IClauseGroup<TLeaf, TNode, TParent> =>
        ancestry.CommonAncestor.Children
            .SkipWhile(n => n.Id != ancestry.CommonAncestorChildForFirstNode.Id)
            .TakeWhile(n => n.Id != ancestry.CommonAncestorChildForLastNode.Id)
            .ToList()
            .Concat(ancestry.CommonAncestorChildForLastNode.ToEnumerable())
            .ToList()
            .Select(n => n.Id);

    private static void AssertGroupDoesNotExist<TLeaf, TNode, TParent>(
        NodeAncestry<TLeaf, TNode, TParent> ancestry
    ) where TLeaf : TNode where TNode : IFilterNode<TLeaf, TNode, TParent>
        where TParent : TNode, IClauseGroup<TLeaf, TNode, TParent>
    {
        // The root is exempt, so a selection that spans all of the root's children can still be
        // wrapped. For any other ancestor, spanning its first through last child would give it a
        // copy of itself.
        if (ancestry.CommonAncestor.Parent != null)
            if (ancestry.CommonAncestor.Children.First().Id == ancestry.CommonAncestorChildForFirstNode.Id)
                if (ancestry.CommonAncestor.Children.Last().Id == ancestry.CommonAncestorChildForLastNode.Id)
                    throw new InvalidOperationException("Group already exists");
    }

    // The lowest common ancestor of the first and last selected clauses, and its two direct
    // children on the paths down to those clauses.
    private record NodeAncestry<TLeaf, TNode, TParent>(
        TParent CommonAncestor,
        TNode CommonAncestorChildForFirstNode,
        TNode CommonAncestorChildForLastNode
    ) where TLeaf : TNode
        where TNode : IFilterNode<TLeaf, TNode, TParent>
        where TParent : TNode, IClauseGroup<TLeaf, TNode, TParent>;

    private static void AssertThereAreNoIntersections<TLeaf, TNode, TParent>(
        TLeaf firstNode,
        TLeaf lastNode,
        NodeAncestry<TLeaf, TNode, TParent> ancestry,
        IHelperFunctions<TLeaf, TNode, TParent> helperFunctions
    )
        where TLeaf : TNode
        where TNode : IFilterNode<TLeaf, TNode, TParent>
        where TParent : TNode, IClauseGroup<TLeaf, TNode, TParent>
    {
        // If the first-side child is a group whose first clause is not the selected first clause,
        // the selection starts inside that group and would split it. Example: G holds c2 and c3,
        // and the selection is c3, c4; G's first clause c2 is not c3, so this throws.
        var firstNodeClauseInNewGroup = helperFunctions.GetClauses(ancestry.CommonAncestorChildForFirstNode).First();
        if (firstNodeClauseInNewGroup.Id != firstNode.Id)
            throw new InvalidOperationException("Groups should not intersect each other");

        // This is the same check at the other end, using the last clause of the last-side child.
        var lastNodeClauseInNewGroup = helperFunctions.GetClauses(ancestry.CommonAncestorChildForLastNode).Last();
        if (lastNodeClauseInNewGroup.Id != lastNode.Id)
            throw new InvalidOperationException("Groups should not intersect each other");
    }

    // Fold state for the post-order walk. Missed turns true once an unselected clause follows the
    // first selected one.
    record NodeCollectionState<TLeaf, TNode, TParent>(
        IReadOnlyList<Guid> NodeIds,
        TLeaf? FirstNode,
        TLeaf? LastNode,
        bool Missed
    )
        where TLeaf : TNode
        where TNode : IFilterNode<TLeaf, TNode, TParent>
        where TParent : TNode, IClauseGroup<TLeaf, TNode, TParent>;

    private static NodeAncestry<TLeaf, TNode, TParent>
        DiscoverAncestry<TLeaf, TNode, TParent>(TLeaf firstNode, TLeaf lastNode)
        where TLeaf : TNode
        where TNode : IFilterNode<TLeaf, TNode, TParent>
        where TParent : TNode, IClauseGroup<TLeaf, TNode, TParent>
    {
        // Maps each ancestor's id to its child on the path up from firstNode, so the common
        // ancestor's entry gives the first-side child directly.
        var parentMap = new Dictionary<Guid, TNode>();
        TNode parent = firstNode;
        while (parent.Parent != null)
        {
            parentMap.Add(parent.Parent.Id, parent);
            parent = parent.Parent;
        }

        parent = lastNode;
        // Climbs from lastNode until its parent is on firstNode's path. Example: root R has
        // children A, G and c4, and G holds c2 and c3. The map for c2 is {G→c2, R→G}, so the climb
        // from c4 stops at once with ancestor R, first-side child G and last-side child c4.
        while (!parentMap.ContainsKey(parent.Parent!.Id))
            parent = parent.Parent!;

        return new NodeAncestry<TLeaf, TNode, TParent>(
            CommonAncestor: parent.Parent!,
            CommonAncestorChildForFirstNode: parentMap[parent.Parent!.Id],
            CommonAncestorChildForLastNode: parent
        );
    }

    private static void
        AssertGroupHasEnoughMembers<TLeaf, TNode, TParent>([NotNull] TLeaf? firstNode, [NotNull] TLeaf? lastNode)
        where TLeaf : TNode
        where TNode : IFilterNode<TLeaf, TNode, TParent>
        where TParent : TNode, IClauseGroup<TLeaf, TNode, TParent>
    {
        // A selection that matches no clause or only one clause stops here, however many ids it
        // holds.
        if (firstNode == null || lastNode == null || firstNode.Id == lastNode.Id)
            throw new InvalidOperationException("Group must have at least two members");
    }

    private static NodeCollectionState<TLeaf, TNode, TParent> CollectClause<TLeaf, TNode, TParent>(
        TLeaf clause,
        NodeCollectionState<TLeaf, TNode, TParent> state
    ) where TLeaf : TNode
        where TNode : IFilterNode<TLeaf, TNode, TParent>
        where TParent : TNode, IClauseGroup<TLeaf, TNode, TParent>
    {
        // This is a linear search of the id list for each clause visited.
        var isClauseInSelection = state.NodeIds.Contains(clause.Id);

        if (isClauseInSelection)
        {
            // Example: with clauses c1, c2, c3 and only c1 and c3 selected, c1 sets First and
            // Last, c2 sets Missed, and c3 throws here.
            if (state.Missed)
                throw new InvalidOperationException("Sequence of clauses to be grouped should be consecutive");
            // Only the first selected clause sets FirstNode, while LastNode moves on with every
            // selected clause.
            if (state.FirstNode == null)
                state = state with {FirstNode = clause};
            state = state with {LastNode = clause};
        }

        if (state.FirstNode != null && !isClauseInSelection)
            state = state with {Missed = true};

        return state;
    }

    private static NodeCollectionState<TLeaf, TNode, TParent> CollectGroup<TLeaf, TNode, TParent>(
        TParent clauseGroup,
        NodeCollectionState<TLeaf, TNode, TParent> state
    ) where TLeaf : TNode
        where TNode : IFilterNode<TLeaf, TNode, TParent>
        where TParent : TNode, IClauseGroup<TLeaf, TNode, TParent>
    {
        // Group ids are refused because the selection is defined by clauses alone; a group is
        // moved only when all its clauses fall inside the span.
        if (state.NodeIds.Contains(clauseGroup.Id))
            throw new InvalidOperationException("Only clause ids should be supplied in group definition");
        return state;
    }

    // Lets one generic algorithm walk both node families, which expose Clauses and Match with
    // differing parameter types.
    private interface IHelperFunctions<out TLeaf, in TNode, out TParent>
    where TLeaf : TNode
    where TNode : IFilterNode<TLeaf, TNode, TParent>
    where TParent : TNode, IClauseGroup<TLeaf, TNode, TParent>
    {
        IEnumerable<TLeaf> GetClauses(TNode node);
        TValue Match<TValue>(
            TNode node,
            Func<TLeaf, TValue> matchClause,
            Func<TParent, TValue> matchGroup
        );
    }

    // Adapter that forwards to the read-only node interface's own Clauses and Match.
    private class ReadOnlyFilterNodeHelperFunctions<TLeaf> :
        IHelperFunctions<TLeaf, IReadOnlyFilterNode<TLeaf>, IReadOnlyClauseGroup<TLeaf>>
        where TLeaf : IReadOnlyFilterNode<TLeaf>
    {
        public IEnumerable<TLeaf> GetClauses(IReadOnlyFilterNode<TLeaf> node) => node.Clauses();

        public TValue Match<TValue>(
            IReadOnlyFilterNode<TLeaf> node,
            Func<TLeaf, TValue> matchClause,
            Func<IReadOnlyClauseGroup<TLeaf>, TValue> matchGroup
        ) => node.Match(matchClause, matchGroup);
    }

    // Adapter that forwards to the mutable node interface's own Clauses and Match.
    private class MutableFilterNodeHelperFunctions<TLeaf> :
        IHelperFunctions<TLeaf, IMutableFilterNode<TLeaf>, IMutableClauseGroup<TLeaf>>
        where TLeaf : IMutableFilterNode<TLeaf>
    {
        public IEnumerable<TLeaf> GetClauses(IMutableFilterNode<TLeaf> node) => node.Clauses();

        public TValue Match<TValue>(
            IMutableFilterNode<TLeaf> node,
            Func<TLeaf, TValue> matchClause,
            Func<IMutableClauseGroup<TLeaf>, TValue> matchGroup
        ) => node.Match(matchClause, matchGroup);
    }
}

/// <summary>
/// The parent that receives the new group, the sibling it is inserted before, and the ids of the
/// parent's children that move into it, in order.
/// </summary>
public record AddGroupOptions(Guid ParentNodeId, Guid BeforeNodeId, IReadOnlyList<Guid> NodesToAddToGroup);
