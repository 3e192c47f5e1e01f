/*
 * Collapses one member on the axis carrying its hierarchy. If the member was explicitly expanded,
 * removing that expansion is the collapse; otherwise the member is added to the collapsed list. In
 * both cases, collapses and expansions of its descendants are cleared afterwards.
 */
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets.ExpandCollapses
{
    public class MemberCollapser : MemberExpanderCollapser
    {
        public MemberCollapser(CellSetResource resource, IPelvazoMember member) : base(resource, member) {}
         
        public void Collapse()
        {
            if (AxisIndex < 0)
            {
                return;
            }

            // Example: an explicitly expanded member ends with no entry at all, while an
            // unexpanded one ends listed as collapsed.
            if (!RemoveExplicitlyExpandedMember())
            {
                CollapsedMembers.Add(Member);
            }

            RemoveCollapsedDescendants();
            RemoveExpandedDescendants();
        }

        private void RemoveCollapsedDescendants()
        {
            CollapsedMembers.RemoveAll(m => CubeDefinition.IsAscendant(Member.UniqueName, m.UniqueName));
        }

        private void RemoveExpandedDescendants()
        {
            Expansions.RemoveAll(expansion => expansion.IsMemberOrDescendant(Member.UniqueName, CubeDefinition));
        }

        private bool RemoveExplicitlyExpandedMember()
        {
            return Expansions.RemoveAll(expansion => expansion.UniqueNameCubeObject.Equals(Member)) > 0;
        }
    }
}
