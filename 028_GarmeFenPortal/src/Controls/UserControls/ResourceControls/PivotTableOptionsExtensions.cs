/*
 * Adjusts PivotTableOptions flags for a single-axis DisplayAxis by setting one header-only flag
 * and clearing the other.
 */
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls;

public static class PivotTableOptionsExtensions
{
    public static PivotTableOptions WithAxisMode(this PivotTableOptions options, DisplayAxis displayAxes)
    {
        if (displayAxes == DisplayAxis.XAxisOnly)
        {
            options |= PivotTableOptions.ColumnHeadersOnly;
            options &= ~PivotTableOptions.RowHeadersOnly;
        }
        else if (displayAxes == DisplayAxis.YAxisOnly)
        {
            options |= PivotTableOptions.RowHeadersOnly;
            options &= ~PivotTableOptions.ColumnHeadersOnly;
        }

        // Any other DisplayAxis value leaves options unchanged; e.g. XAxisOnly applied to
        // RowHeadersOnly yields ColumnHeadersOnly.
        return options;
    }
}
