/*
 * Results of a cell set: a header tree for the major axis, one for the minor axis, and a read-only
 * list of addressed cells.
 */
using System.Collections.Generic;

namespace GarmeFen.Resources.CellSets
{
    public interface ICellSetResults
    {
        ICellSetTree MajorTree { get; }

        ICellSetTree MinorTree { get; }

        IReadOnlyList<IAddressedCell> Cells { get; }
    }
}
