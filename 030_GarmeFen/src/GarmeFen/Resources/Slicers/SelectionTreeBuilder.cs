/*
 * Turns flat member chains into a nested selection tree, with toggle semantics. Chains are grouped
 * by their first member, and a one-member chain in a group flips the selection state inherited
 * from the parent. For example, with base false and chains [A] and [A, B], A becomes selected; its
 * child chain [B] then flips true to false, so A is selected and B deselected. Every chain passed
 * in must be non-empty, because First() throws on an empty member list.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.Slicers
{
    public static class SelectionTreeBuilder
    {
        public static SelectionTree BuildSelectionTree(bool baseSelected, IEnumerable<MemberChain> toggledMemberChains)
        {
            return new SelectionTree(baseSelected, BuildSelectionNodes(baseSelected, toggledMemberChains));
        }

        private static IReadOnlyCollection<SelectionNode> BuildSelectionNodes(bool parentSelected, IEnumerable<MemberChain> toggledMemberChains)
        {
            IEnumerable<SelectionNode> selectionNodes =
                toggledMemberChains
                    .GroupBy(c => c.Members.First())
                    .Select(g =>
                    {
                        bool childrenSelected = parentSelected ^ HasExplicitToggle(g);
                        // The recursion ends because each level drops the first member, and
                        // ChildMemberChains filters out chains that become empty.
                        return new SelectionNode(g.Key, childrenSelected, BuildSelectionNodes(childrenSelected,
                                                                                                   ChildMemberChains(g)));
                    });
            return selectionNodes.ToList();
        }

        private static bool HasExplicitToggle(IEnumerable<MemberChain> memberChainGroup)
        {
            return memberChainGroup.Any(c => c.Members.IsSingular());
        }

        private static IEnumerable<MemberChain> ChildMemberChains(IEnumerable<MemberChain> memberChainsWithParentMember)
        {
            return
                memberChainsWithParentMember
                    .Select(c => new MemberChain(c.Members.Skip(1)))
                    .Where(c => c.Members.Any())
                    .ToList();
        }
    }
}
