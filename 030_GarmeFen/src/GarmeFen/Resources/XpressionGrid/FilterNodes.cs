/*
 * Declares a delegate that maps one sequence of cell-set nodes to another.
 */
using System.Collections.Generic;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Resources.XpressionGrid
{
    public delegate IEnumerable<ICellSetNode> FilterNodes(IEnumerable<ICellSetNode> nodes);
}
