/*
 * Computes a float scale for a print design from the page size and the first-page table offset.
 */
using GarmeFen.Core;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public interface IPrintDesignScaleCalculator
    {
		float CalculateScale(Size<Pixels> pageSize, Pixels firstPageTableOffset);
    }
}
