/*
 * Works out whether a calculated-member instance on an axis can be collapsed. It looks up the
 * query part the member came from, walks its ancestry through the resource's query, and inspects
 * the sets that follow it in its parent set list. A following set counts as a descendant when it
 * is a named-set or calculated-member instance whose resource has the same dimensionality as the
 * member and whose parent-properties chain reaches the member's calculated member id. CanCollapse
 * needs the member to sit directly in a set list and to have at least one such descendant. Derived
 * classes reuse the resource, the member and these helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.CellSets.ExpandCollapses
{
    public class CalculatedMemberExpandCollapse
    {
        readonly PelvazoCalculatedMemberInstanceMember _member;

        protected CellSetResource Resource { get; }

        protected CalculatedMemberExpandCollapse(CellSetResource resource, PelvazoCalculatedMemberInstanceMember member)
        {
            Resource = resource;
            _member = member;
        }

        /// <summary>
        /// True only when the nearest ancestors are a SetComponentContainerSet and then a SetList.
        /// That is the layout the two properties below depend on.
        /// </summary>
        protected bool MemberIsCalculatedMemberInstanceInSetList => 
            MemberAncestry.Select(qp => qp.GetType()).StartsWith(new[] { typeof(SetComponentContainerSet), typeof(SetList) });

        protected SetComponentContainerSet CalculatedMemberSet => 
            MemberAncestry.OfType<SetComponentContainerSet>().FirstOrDefault();

        protected SetList ParentSetList => 
            MemberAncestry.OfType<SetList>().FirstOrDefault();

        /// <summary>
        /// This is expression-bodied, so every access searches the query again. Callers that read
        /// several of these properties pay for one traversal each.
        /// </summary>
        IEnumerable<IQueryPart> MemberAncestry => 
            QueryPartTraversal.GetAncestry(Resource.Query, MemberQueryPart.Guid);

        protected PelvazoCalculatedMemberInstanceMember Member => _member;

        protected IQueryPart MemberQueryPart => Resource.Query.FindQueryPart(_member.SourceQueryPartId, false);

        /// <summary>
        /// The &amp;&amp; makes the position check run first. So GetDescendantSets only runs when
        /// CalculatedMemberSet and ParentSetList can be found and are not null.
        /// </summary>
        public bool CanCollapse => MemberIsCalculatedMemberInstanceInSetList && GetDescendantSets().Any();

        /// <summary>
        /// TakeWhile stops at the first set that is not a descendant, so only a contiguous run
        /// right after the member's set counts. For sets [A, M, d1, d2, X, d3], only d1 and d2 are
        /// returned.
        /// </summary>
        protected IEnumerable<ISet> GetDescendantSets() => 
            ParentSetList.Sets.After(CalculatedMemberSet).TakeWhile(IsDescendantSet).ToList();

        /// <summary>
        /// Named-set instances are tested as they are. Any other set is unwrapped first, so a
        /// wrapped calculated-member instance is still recognised.
        /// </summary>
        bool IsDescendantSet(ISet set) => 
            set.IfIs<PelvazoNamedSetInstance>(IsDescendantNamedSet) || QueryPart.UnwrapSets(set).IfIs<PelvazoCalculatedMemberInstance>(IsDescendantCalculatedMember);

        bool IsDescendantNamedSet(PelvazoNamedSetInstance namedSet)
        {
            var resource = namedSet.NamedSetResource.ResourceForRead;
            var dimensionality = resource.SetList.Dimensionality;

            return IsDescendantWithSameDimensionality(resource, dimensionality);
        }

        bool IsDescendantCalculatedMember(PelvazoCalculatedMemberInstance calculatedMember)
        {
            var resource = calculatedMember.CalculatedMemberResource.ResourceForRead;
            var dimensionality = QueryPart.GetInstance(resource).Dimensionality;

            return IsDescendantWithSameDimensionality(resource, dimensionality);
        }

        /// <summary>
        /// Both conditions must hold: matching dimensionality, and the member's calculated member
        /// appearing among the ancestors of the resource's properties, starting from its parent.
        /// This means a set can qualify even when the member is not its direct parent.
        /// </summary>
        bool IsDescendantWithSameDimensionality(Resource resource, List<string> dimensionality)
        {
            return CollectionEqualityHelper.AreEqual(dimensionality, MemberQueryPart.Dimensionality) &&
                   resource.Properties.ParentProperties.Iterate(p => p?.ParentProperties).Any(p => p.Id == this.Member.CalculatedMember.Id);
        }
    }
}
