/*
 * Supplies the cell set snapshot used for printing; it takes no arguments.
 */
using GarmeFen.Core;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public interface ICellSetPrintSnapshotProvider
    {
		CellSetSnapshot Get();
    }
}
