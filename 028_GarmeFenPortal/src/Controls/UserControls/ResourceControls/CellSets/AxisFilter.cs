/*
 * Choices for filtering an axis: no filter, empty cells, or empty-or-zero cells.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
    public enum AxisFilter
    {
        NoFilter,

        FilterEmpty,
        FilterEmptyOrZero,


    }
}
