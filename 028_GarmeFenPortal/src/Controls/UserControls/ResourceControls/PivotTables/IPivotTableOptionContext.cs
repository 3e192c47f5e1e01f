/*
 * Context that pivot table options read from: the option flags, the cell-set resource, its page
 * manager and theme manager, the print-design and hidden-member switches, and number and cell
 * formatting for a data selection.
 */
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;
using Pelvazo.Olap;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables
{
    public interface IPivotTableOptionContext
    {
        PivotTableOptions PivotTableOptions { get; }

        CellSetResource ResourceInstance { get; }

        ICellSetPageManager PageManager { get; }

        IThemeManager ThemeManager { get; }

        bool IsInPrintDesignMode { get; }

        bool ShowHiddenMembers { get; }

        NumberFormat GetNumberFormatting(IDataSelections selections);
        /// <summary>
        /// Returns style values keyed by StyleProperty for the given data selections.
        /// </summary>
        System.Collections.Generic.Dictionary<StyleProperty, string> GetCellFormatting(IDataSelections selections);
    }
}
