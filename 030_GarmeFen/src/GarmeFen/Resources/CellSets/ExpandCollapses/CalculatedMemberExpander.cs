/*
 * Expands a calculated member instance in a cell set by inserting its child calculated members and
 * named sets into the parent set list, directly after the calculated member's own set. Children
 * are looked up through the resource provider by the calculated member's id and kept only if they
 * are one of those two types. They are ordered with calculated members first, then by name, loaded
 * as resources, and kept only when their dimensionality equals the member's query part. Expand
 * does nothing unless CanExpand holds.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;
using PelvazoNamedSet = Pelvazo.Query.QueryParts.PelvazoNamedSet;

namespace GarmeFen.Resources.CellSets.ExpandCollapses;

public class CalculatedMemberExpander : CalculatedMemberExpandCollapse
{
    private readonly IResourceProvider resourceProvider;

    public CalculatedMemberExpander(CellSetResource resource, PelvazoCalculatedMemberInstanceMember member, IResourceProvider resourceProvider) :
        base(resource, member) =>
        this.resourceProvider = resourceProvider;

    public void Expand()
    {
        if (!CanExpand) return;

        var builder = new AnalysisQueryBuilder(Resource.Query, Resource.Connection);
        // Inserting at the index plus one places the children right after the calculated member:
        // if its set sits at index 2, the children start at index 3 in the order
        // ApplicableChildResources yields.
        builder.AddToSetList(ParentSetList, new SetList(ApplicableChildResources.Select(Instance)), IndexOfCalculatedMemberInParentSetList + 1);
    }

    /// <summary>
    /// ApplicableChildResources is a lazy query, so Any() here runs the provider search, and Expand
    /// runs it again when building the set list.
    /// </summary>
    public bool CanExpand => !CanCollapse && MemberIsCalculatedMemberInstanceInSetList && ApplicableChildResources.Any();

    private IEnumerable<Core.Resources.Resource> ApplicableChildResources =>
        resourceProvider
            .SearchChildResourceProperties(Member.CalculatedMember.Id)
            .Where(p => p.ResourceType == nameof(PelvazoNamedSet) || p.ResourceType == nameof(PelvazoCalculatedMember))
            .OrderBy(p => p.ResourceType, new ChildResourceTypeComparer()).ThenBy(p => p.Name.Value)
            .Select(p => resourceProvider.GetResource(p.Id))
            .Where(HasMatchingDimensionality);

    /// <summary>
    /// Calculated members are compared through their instance's Dimensionality and named sets
    /// through their SetList's, both against the member's query part.
    /// </summary>
    private bool HasMatchingDimensionality(Core.Resources.Resource resource) =>
        resource.IfIs((PelvazoCalculatedMember c) => CollectionEqualityHelper.AreEqual(((QueryObjectBase) c.GetInstance()).Dimensionality, MemberQueryPart.Dimensionality)) || 
        resource.IfIs((PelvazoNamedSet s) => CollectionEqualityHelper.AreEqual(s.SetList.Dimensionality, MemberQueryPart.Dimensionality));

    /// <summary>
    /// Returns 0 for equal strings and puts the calculated member type ahead of any other. After
    /// the filter only named sets remain as the other type, so they always sort last.
    /// </summary>
    private sealed class ChildResourceTypeComparer : IComparer<string>
    {
        public int Compare(string? x, string? y)
        {
            if (x == y) return 0;
            if (x == nameof(PelvazoCalculatedMember)) return -1;

            return 1;
        }
    }

    /// <summary>
    /// A calculated member's instance is turned into a set with ToSet; when that branch yields
    /// null, the named set's instance is used instead.
    /// </summary>
    private static ISet Instance(Core.Resources.Resource resource) =>
        resource.IfIs((PelvazoCalculatedMember c) => c.GetInstance().ToSet()) ??
        resource.IfIs((PelvazoNamedSet s) => s.GetInstance());

    private int IndexOfCalculatedMemberInParentSetList => ParentSetList.Sets.IndexOf(CalculatedMemberSet);
}
