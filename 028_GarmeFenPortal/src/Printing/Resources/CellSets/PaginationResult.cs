/*
 * Holds pivot table dimensions in one public field, Dimensions.
 */
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
    public class PaginationResult
    {
        public PivotTableDimensions Dimensions;
    }
}
