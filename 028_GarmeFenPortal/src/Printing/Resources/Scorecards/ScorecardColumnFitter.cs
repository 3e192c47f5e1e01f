/*
 * Removes scorecard columns until the measured table fits the page width. It sums the measured
 * width of every column plus the total border width. While that sum exceeds the page width, it
 * drops the next column from a fixed removal order and subtracts that column's width. The
 * remaining column names go into a FilteredScorecardPrintModel wrapped around the original model.
 */
namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
    using System.Collections.Generic;
    using System.Linq;
    using Autofac.AttributeExtensions;
    using Pelvazo.Collections;
    using Pages.Printing;
    using System;
    using GarmeFen.Resources.Scorecards;
    using GarmeFen.Resources.Printing;

    [SingleInstance(As = new[] { typeof(IScorecardColumnFitter) })]
    public class ScorecardColumnFitter : IScorecardColumnFitter
    {
        public IScorecardPrintModel FitColumns(IScorecardPrintModel model, ScorecardMeasurement measurements, Pixels pageWidth)
        {
            var filteredHeaders = FilterColumns(model.Headers, measurements, pageWidth).ToList();
            return new FilteredScorecardPrintModel(model, filteredHeaders);
        }

        private static IEnumerable<string> FilterColumns(IEnumerable<ScorecardItemColumnPrintModel> allColumns,
            ScorecardMeasurement measurements, Pixels pageWidth)
        {
            var columnNames = allColumns.Select(c => c.Name).ToList();
            var columnRemoveOrder = GetColumnRemoveOrder(columnNames).ToList();

            // The float border width is truncated to whole pixels before it is added.
            int width = measurements.ColumnWidths.Values.Sum() + (int)measurements.TotalBorderWidth;
            // The loop also stops when nothing removable is left, so the result can still be wider
            // than the page.
            while ((Pixels)width > pageWidth && columnRemoveOrder.Any())
            {
                string columnToRemove = columnRemoveOrder.First();
                width -= measurements.ColumnWidths[columnToRemove];
                columnNames.Remove(columnToRemove);
                columnRemoveOrder.Remove(columnToRemove);
            }

            return columnNames;
        }

        private static IEnumerable<string> GetColumnRemoveOrder(IEnumerable<string> allColumns)
        {
            // Optional columns go first, from the last one back, and primary columns come last.
            // Example: columns A,B,C,D with A mandatory and B primary become C,D, then B,C,D after
            // prepend, then D,C,B after reverse.
            return allColumns
                .Except(ScorecardColumns.Mandatory)
                .Except(ScorecardColumns.Primary)
                .Prepend(ScorecardColumns.Primary.ToArray())
                .Reverse();
        }
    }
}
