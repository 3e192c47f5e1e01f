/*
 * Produces a scaled copy of pivot table dimensions by multiplying each width and height by one
 * factor. It is registered as the single shared IPivotTableDimensionsScaler.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
    /// <summary>
    /// One instance of the scaler is shared, and it is exposed only through
    /// IPivotTableDimensionsScaler.
    /// </summary>
    [SingleInstance(As = new [] {typeof(IPivotTableDimensionsScaler)})]
    public class PivotTableDimensionsScaler : IPivotTableDimensionsScaler
    {
        // Builds new lists and scalars, so the input dimensions are left unchanged. For example,
        // with scale 0.5 a cell width of 200 becomes 100, and a border of 2 becomes 1. A dimension
        // added to PivotTableDimensions is left at its default unless it is added here.
        public PivotTableDimensions Scale(PivotTableDimensions dimensions, float scale) =>
            new PivotTableDimensions
            {
                CellInnerWidths = ScaleList(dimensions.CellInnerWidths, scale),
                CellOuterWidths = ScaleList(dimensions.CellOuterWidths, scale),
                CellOuterHeights = ScaleList(dimensions.CellOuterHeights, scale),
                ColumnHeadersOuterHeights = ScaleList(dimensions.ColumnHeadersOuterHeights, scale),
                ColumnHeadersTotalOuterHeight = Scale(dimensions.ColumnHeadersTotalOuterHeight, scale),
                RowHeadersInnerWidths = ScaleList(dimensions.RowHeadersInnerWidths, scale),
                RowHeadersOuterWidths = ScaleList(dimensions.RowHeadersOuterWidths, scale),
                RowHeadersTotalOuterWidth = Scale(dimensions.RowHeadersTotalOuterWidth, scale),
                TableBorderWidth = Scale(dimensions.TableBorderWidth, scale),
                TableBorderHeight = Scale(dimensions.TableBorderHeight, scale)
            };

        // ToList evaluates the sequence at once, so the result is a fixed copy and is not
        // recomputed on each read.
        private static List<float> ScaleList(IEnumerable<float> list, float scale) => list.Select(f => Scale(f, scale)).ToList();

        private static float Scale(float v, float scale) => v * scale;
    }
}
