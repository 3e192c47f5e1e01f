using Pelvazo.Olap.Query;

namespace GarmeFen.Resources.CellSets.ExpandCollapses
{
    /// <summary>
    /// The reverse of <see cref="CalculatedMemberExpander"/>: takes away the child sets (calculated members and named
    /// sets under this calculated member) that expanding it put straight after its own set on the axis.
    /// </summary>
    public class CalculatedMemberCollapser : CalculatedMemberExpandCollapse
    {
        public CalculatedMemberCollapser(CellSetResource resource, PelvazoCalculatedMemberInstanceMember member)
            : base(resource, member)
        {
        }

        public void Collapse()
        {
            if (!CanCollapse) return;

            foreach (var set in GetDescendantSets())
                ParentSetList.Sets.Remove(set);
        }
    }
}
