/*
 * Resolves a color for a pivot table cell, preferring the wrapped provider's result and falling
 * back to appearance settings, whose color string the theme manager turns into a component value.
 */
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;
using GarmeFen.Presentation.CellSets;

namespace GarmeFen.Presentation.PivotTables
{
    public class PivotTableFormattingColorProvider : ICellSetColorProvider
    {
        private ICellSetColorProvider cellSetSnapshotColors;
        private IPivotTableAppearanceSettings pivotTableAppearance;
        private IThemeManager themeManager;

        public PivotTableFormattingColorProvider(ICellSetColorProvider cellSetSnapshotColors, IPivotTableAppearanceSettings pivotTableAppearance, IThemeManager themeManager)
        {
            this.cellSetSnapshotColors = cellSetSnapshotColors;
            this.pivotTableAppearance = pivotTableAppearance;
            this.themeManager = themeManager;
        }

        public ComponentValueInfo GetColor(IAddressedCell cell)
        {
            return cellSetSnapshotColors.GetColor(cell) ?? ColorFromFormatting(cell);
        }

        private ComponentValueInfo ColorFromFormatting(IAddressedCell cell)
        {
            // Order of precedence: the cell's own color, then the minor tuple's row or column
            // color, then the major tuple's; the first non-null string is used.
            string color = pivotTableAppearance.GetCellColor(cell.CellTuple) ?? pivotTableAppearance.GetRowOrColumnColor(cell.MinorTuple) ?? pivotTableAppearance.GetRowOrColumnColor(cell.MajorTuple);
            if (color == null)
            {
                // With no color from any setting, GetColor also returns null.
                return null;
            }
            return themeManager.CreateComponent(color);
        }
    }
}
