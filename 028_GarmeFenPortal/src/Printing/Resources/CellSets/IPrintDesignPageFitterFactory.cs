/*
 * Creates a page fitter bound to a pixel page size, a first-page table offset and the unscaled
 * pivot table dimensions.
 */
using GarmeFen.Core;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public interface IPrintDesignPageFitterFactory
    {
		IPrintDesignPageFitter Create(Size<Pixels> pageSize, Pixels firstPageTableOffset, PivotTableDimensions unscaledDimensions);
    }
}
