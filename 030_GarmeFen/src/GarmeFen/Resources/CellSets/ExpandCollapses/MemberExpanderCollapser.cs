/*
 * Base for member expand and collapse. It requires a non-null member and finds the query axis
 * whose dimensionality contains the member's hierarchy.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.CellSets.ExpandCollapses
{
    public abstract class MemberExpanderCollapser : ExpanderCollapser
    {
        protected readonly IPelvazoMember Member;
         
        protected MemberExpanderCollapser(CellSetResource resource, IPelvazoMember member) : base(resource)
        {
            Resource = resource;
            Member = member ?? throw new ArgumentNullException(nameof(member));
        }

        protected override int AxisIndex
        {
            // Below zero means no axis matched, and each subclass then returns without changes.
            get { return Resource.Query.Axes.IndexOf(axis => axis.Dimensionality.Contains(Member.Hierarchy)); }
        }
    }
}
