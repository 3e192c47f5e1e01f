/*
 * Keeps a shared list of chart cell selections consistent when a cube member is replaced or
 * dropped. Replace checks each selection's cell tuple and both node tuples, and it assigns a
 * rebuilt tuple only where the old member appears. Remove deletes any selection in which any of
 * those three tuples contains the member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CellSets;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.MissingMembers.Replacers
{
    public class ChartCellSelectionsReplacer : IElementReplacer<IPelvazoMember>
    {
        private List<ChartCellSelection> _selections;
        public ChartCellSelectionsReplacer(List<ChartCellSelection> selections)
        {
            this._selections = selections;
        }
        public void Replace(IPelvazoMember oldElement, IPelvazoMember newElement)
        {
            foreach (var s in _selections)
            {
                // Each tuple is checked on its own. A selection that holds the member only in
                // NodeTuple2 gets just that tuple rebuilt, and its other two tuples keep their
                // existing instances.
                if (s.CellTuple.Members.Contains(oldElement))
                    s.CellTuple = ElementReplacerHelper.CreateTupleWithReplacedMembers(s.CellTuple, oldElement, newElement);

                if (s.NodeTuple1.Members.Contains(oldElement))
                    s.NodeTuple1 = ElementReplacerHelper.CreateTupleWithReplacedMembers(s.NodeTuple1, oldElement, newElement);

                if (s.NodeTuple2.Members.Contains(oldElement))
                    s.NodeTuple2 = ElementReplacerHelper.CreateTupleWithReplacedMembers(s.NodeTuple2, oldElement, newElement);
            }
        }

        public void Remove(IPelvazoMember element)
        {
            _selections.RemoveAll(s => s.CellTuple.Members.Contains(element) ||
            s.NodeTuple1.Members.Contains(element) ||
            s.NodeTuple2.Members.Contains(element));
        }
    }
}
