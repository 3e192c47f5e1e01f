/*
 * Extension methods that classify a ChartType by comparing it against fixed sets of enum members,
 * each answering one capability question.
 */
using Pelvazo.Localization;

namespace GarmeFen.Resources.Charts{
    public static class ChartTypeHelper
    {
        public static bool IsGeographical(this ChartType chartType) {
            return chartType == ChartType.FixedPolyLine || chartType == ChartType.Polygon;
        }

        public static bool SupportsLineStyles(this ChartType chartType) {
            return chartType == ChartType.Line || chartType == ChartType.Combination;
        }

        public static bool SupportsSeriesResizing(this ChartType chartType) {
            // Covers both the line-style types and the geographical types, plus the stacked area
            // and stacked bar variants.
            return chartType == ChartType.Line || chartType == ChartType.Combination ||
                   chartType == ChartType.StackedArea ||
                   chartType == ChartType.NormalizedStackedArea || chartType == ChartType.StackedBar ||
                   chartType == ChartType.NormalizedStackedBar ||
                   chartType == ChartType.FixedPolyLine || chartType == ChartType.Polygon;
        }

        public static bool HasAxes(this ChartType chartType) {
            // Uses an ordering comparison, so any member whose value is at or below
            // HistogramNegativeAllowed counts; reordering or inserting ChartType members changes
            // the result.
            return chartType <= ChartType.HistogramNegativeAllowed ||
                   chartType == ChartType.Point || chartType == ChartType.StackedBar ||
                   chartType == ChartType.NormalizedStackedBar;
        }
    }
}
