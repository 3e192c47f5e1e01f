/*
 * Turns measured pivot table dimensions into one stylesheet that fixes each column width, row
 * height, row-header width and column-header height in pixels. Each list of sizes is mapped, with
 * its index, to a CSS rule. The four rule groups are joined in that order, one rule per line, and
 * wrapped as a Less stylesheet named PivotTableDimensions. Setting the size, its minimum and its
 * maximum to the same value holds each cell at the measured size.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
    /// <summary>
    /// Registered as a single shared instance; it keeps no state, so one object serves every build.
    /// </summary>
    [SingleInstance(As = new []{typeof(IPivotTableDimensionsStyleBuilder)})]
    public class PivotTableDimensionsStyleBuilder : IPivotTableDimensionsStyleBuilder
    {
        public IStyleSheet Build(PivotTableDimensions dimensions)
        {
            // The (value, index) overload of Select passes each size with its position, which the
            // helpers turn into class-based selectors.
            var columnWidthSheet = dimensions.CellInnerWidths.Select(ColumnWidthStyle);
            var rowHeightSheet = dimensions.CellOuterHeights.Select(RowHeightStyle);
            var rowHeaderWidthSheet = dimensions.RowHeadersInnerWidths.Select(RowHeaderWidthStyle);
            var columnHeaderHeightSheet = dimensions.ColumnHeadersOuterHeights.Select(ColumnHeaderHeightStyle);
            var dimensionsStyle = new[]
                                  {
                                      columnWidthSheet,
                                      rowHeightSheet,
                                      rowHeaderWidthSheet,
                                      columnHeaderHeightSheet,
                                  }.Flatten().Join(Environment.NewLine);
            return new CustomStyleSheet("PivotTableDimensions", new Less(dimensionsStyle));
        }

        private static string ColumnHeaderHeightStyle(float height, int columnHeaderRowIndex)
        {
            // The header row index is shifted by one, so index 0 targets header row selector 1.
            return HeightStyle(PivotTableCssHelper.ColumnHeaderRowSelector(columnHeaderRowIndex + 1), height);
        }

        private static string RowHeaderWidthStyle(float width, int rowHeaderColumnIndex)
        {
            return WidthStyle(PivotTableCssHelper.HierarchyHeaderSelector(rowHeaderColumnIndex), width);
        }

        private static string ColumnWidthStyle(float width, int columnIndex)
        {
            return WidthStyle(
                "td" + "." + PivotTableCssHelper.ColumnHeaderClass + "."
                + PivotTableCssHelper.ColumnToHeaderClass(columnIndex), width);
        }

        private static string RowHeightStyle(float height, int rowIndex)
        {
            return HeightStyle("tr" + "." + PivotTableCssHelper.RowToClass(rowIndex), height);
        }

        private static string WidthStyle(string selector, float width)
        {
            // Invariant formatting keeps the decimal point as '.', so 12.5 becomes 'width: 12.5px'
            // even under a culture that writes decimal commas.
            return
                FormattableString.Invariant($"{selector} {{ width: {width}px; min-width: {width}px; max-width: {width}px;}} ");
        }

        private static string HeightStyle(string selector, float height)
        {
            return FormattableString.Invariant($"{selector} {{ height: {height}px; min-height: {height}px; max-height: {height}px;}} ");
        }
    }
}
