/*
 * Builds a printable cell set for a page size measured in pixels.
 */
using GarmeFen.Core;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public interface ICellSetFragmentFactory
    {
		PrintableCellSet Create(Size<Pixels> pageSize);
    }
}
