/*
 * Dispatches expand and collapse requests for a cell set tuple to a handler chosen by the tuple's
 * last member. A summary unique name goes to the subtotal handler with that member dropped. A
 * calculated member instance goes to the calculated member handler. Any other member is first
 * resolved in the cube definition by unique name and then goes to the member handler. Each request
 * builds a new handler over the same resource, and Expand and Collapse branch identically.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Olap.Query;
using GarmeFen.Core.Persistence;
using Pelvazo.Collections;

namespace GarmeFen.Resources.CellSets.ExpandCollapses;

public class CellSetExpandCollapse(ICubeDefinition cubeDef, CellSetResource resource, IResourceProvider resourceProvider) : ICellSetExpandCollapse
{
    public void Expand(IPelvazoTuple tuple)
    {
        if (tuple is null) throw new ArgumentNullException(nameof(tuple));

        // The summary check comes first, so a summary-named member takes the subtotal route even
        // if it is also a calculated member instance. An empty tuple makes Last() throw
        // InvalidOperationException.
        if (tuple.Members.Last().UniqueName.IsSummaryUniqueName()) ExpandSubtotal(tuple);
        else if (tuple.Members.Last() is PelvazoCalculatedMemberInstanceMember member) ExpandCalculatedMember(member);
        else Expand(GetPelvazoMemberFromCubeDef(tuple.Members.Last()));
    }

    private void ExpandSubtotal(IPelvazoTuple tuple) => new SubtotalExpander(resource, TupleWithoutSummaryMember(tuple)).Expand();
    private void ExpandCalculatedMember(PelvazoCalculatedMemberInstanceMember member) => new CalculatedMemberExpander(resource, member, resourceProvider).Expand();
    private void Expand(IPelvazoMember member)
    {
        // Also catches a cube definition lookup that returned null for the unique name, which
        // surfaces here as ArgumentNullException.
        if(member is null) throw new ArgumentNullException(nameof(member));

        new MemberExpander(resource, member).Expand();
    }

    public void Collapse(IPelvazoTuple tuple)
    {
        if (tuple is null) throw new ArgumentNullException(nameof(tuple));

        if (tuple.Members.Last().UniqueName.IsSummaryUniqueName()) CollapseSubtotal(tuple);
        else if (tuple.Members.Last() is PelvazoCalculatedMemberInstanceMember member) CollapseCalculatedMember(member);
        else Collapse(GetPelvazoMemberFromCubeDef(tuple.Members.Last()));
    }

    private void CollapseSubtotal(IPelvazoTuple tuple) => new SubtotalCollapser(resource, TupleWithoutSummaryMember(tuple)).Collapse();
    private void CollapseCalculatedMember(PelvazoCalculatedMemberInstanceMember queryMember) => new CalculatedMemberCollapser(resource, queryMember).Collapse();

    private void Collapse(IPelvazoMember member)
    {
        if (member is null) throw new ArgumentNullException(nameof(member));

        new MemberCollapser(resource, member).Collapse();
    }

    /// <summary>
    /// Drops only the final member: a tuple (A, B, Summary) becomes (A, B).
    /// </summary>
    private static PelvazoTuple TupleWithoutSummaryMember(IPelvazoTuple tuple) => new(tuple.Members.SkipLast(1));

    private IPelvazoMember GetPelvazoMemberFromCubeDef([NotNull] IPelvazoMember member)
    {
        if(member is null) throw new ArgumentNullException(nameof(member));

        // The handler works on the cube definition's member, not the one passed in from the tuple.
        return cubeDef.GetMember(member.UniqueName);
    }
}
