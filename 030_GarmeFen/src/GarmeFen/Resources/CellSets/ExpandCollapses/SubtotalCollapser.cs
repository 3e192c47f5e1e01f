/*
 * Collapses a subtotal tuple on its axis. If the tuple was explicitly expanded, that expansion is
 * cancelled; otherwise the tuple is added to the axis's collapse list.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets.ExpandCollapses
{
    public class SubtotalCollapser : SubtotalExpanderCollapser
    {
        public SubtotalCollapser(CellSetResource resource, PelvazoTuple tuple) : base(resource, tuple) {}

        public void Collapse()
        {
            if (AxisIndex < 0)
            {
                return;
            }


            // Tuples match when their member unique names are equal under
            // CollectionEqualityHelper.
            if (Axis.ExpandsList.RemoveAll(t => CollectionEqualityHelper.AreEqual(t.Members.Cast<PelvazoMember>().Select(m => m.UniqueName), Tuple.Members.Select(m => m.UniqueName))) == 0)
            {
                Axis.CollapsesList.Add(Tuple);
            }
        }
    }
}
