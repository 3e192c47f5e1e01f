using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Slicers
{
    // Builds a set of ExpandAllChildren members based on the current selection.
    public class TreeExpansionSetsBuilder
    {
        private HashSet<MemberChain> toggledMemberChains;
        private ICubeDefinition cubeDef;
        public TreeExpansionSetsBuilder(HashSet<MemberChain> toggledMemberChains, ICubeDefinition cubeDef)
        {
            this.toggledMemberChains = toggledMemberChains;
            this.cubeDef = cubeDef;
        }

        /// <summary>
        /// Yields one expansion set per distinct toggled member per preceding tuple, skipping
        /// members the cube no longer has.
        /// </summary>
        public IEnumerable<SetTemplateInstance> BuildSets()
        {
            return MemberChainGroups.SelectMany(ExpansionSets);
        }

        // Group the paths of expanded members by hierarchies and build a set for each expanded member that exists in the cube.
        private IEnumerable<MemberChainGroup> MemberChainGroups =>
            toggledMemberChains
                .Select(chain =>
                    chain.Members.GroupBy(m => m.Hierarchy)).Select(chainMembersByHierarchy => (
                        PrecedingTuple: new PelvazoTuple(chainMembersByHierarchy.SkipLast(1).Select(h => h.Last())),
                        ExpansionChain: chainMembersByHierarchy.Any() ? chainMembersByHierarchy.Last().SkipLast(1) : Enumerable.Empty<IPelvazoMember>()))
                .GroupBy(chain => chain.PrecedingTuple)
                .Select(group => 
                    new MemberChainGroup(group.Key, group.Select(chain => chain.ExpansionChain)));

        /// <summary>
        /// The existence check runs per member, so a chain whose deeper members were removed from
        /// the cube still expands the ancestors that remain.
        /// </summary>
        private IEnumerable<SetTemplateInstance> ExpansionSets(MemberChainGroup chainGroup) =>
            chainGroup.MembersToExpand
                .Where(m => cubeDef.ExistsInCube(m.UniqueName))
                .Select(member => CreateExpansionSet(chainGroup.PrecedingTuple, member));

        /// <summary>
        /// Pairs the tuple of last members from earlier hierarchies with the expansion chains of
        /// every toggled chain sharing that tuple.
        /// </summary>
        private class MemberChainGroup
        {
            public MemberChainGroup(PelvazoTuple precedingTuple, IEnumerable<IEnumerable<IPelvazoMember>> expansionChains)
            {
                this.expansionChains = expansionChains;
                PrecedingTuple = precedingTuple;
            }
            public PelvazoTuple PrecedingTuple { get; }
            /// <summary>
            /// Distinct drops ancestors shared by sibling chains, so a common parent produces only
            /// one set.
            /// </summary>
            public IEnumerable<IPelvazoMember> MembersToExpand => expansionChains.Flatten().Distinct();
            private IEnumerable<IEnumerable<IPelvazoMember>> expansionChains;
        }

        /// <summary>
        /// Each preceding member becomes its own single-member set, and the expanded member comes
        /// last with the MemberAndChildren template. With two preceding hierarchies this gives
        /// three sets.
        /// </summary>
        internal static SetTemplateInstance CreateExpansionSet(IPelvazoTuple precedingTuple, IPelvazoMember expandedMember)
        {
            return QueryPart.WrapInCustomSet(
                precedingTuple.Members.Select(m => new Member(m.UniqueName, m.Hierarchy).ToSet())
                    .Append(new Member(expandedMember.UniqueName, expandedMember.Hierarchy)
                        .ToSet()
                        .WithReferenceTemplate(SystemResources.MemberAndChildren)));
        }
    }
}
