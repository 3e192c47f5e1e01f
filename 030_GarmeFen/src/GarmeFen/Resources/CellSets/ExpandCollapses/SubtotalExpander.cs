/*
 * Expands a subtotal tuple on its axis, mirroring the collapser. Matching entries are removed from
 * the collapse list. Only when none matched is the tuple added to the expand list, so the two
 * lists cancel rather than stack.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets.ExpandCollapses
{
    public class SubtotalExpander : SubtotalExpanderCollapser
    {
        public SubtotalExpander(CellSetResource resource, PelvazoTuple tuple) : base(resource, tuple) {}

        public void Expand()
        {
            if (AxisIndex < 0)
            {
                return;
            }

            if (Axis.CollapsesList.RemoveAll(t => CollectionEqualityHelper.AreEqual(t.Members.Cast<PelvazoMember>().Select(m => m.UniqueName), Tuple.Members.Select(m => m.UniqueName))) == 0)
            {
                Axis.ExpandsList.Add(Tuple);
            }
        }
    }
}
