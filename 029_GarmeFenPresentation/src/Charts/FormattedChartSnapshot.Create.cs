/*
 * Sets every snapshot property once, in this constructor, with no validation. Only three values
 * are derived rather than copied: the unwrapped titles, the selected-data flag and
 * LegendPlacement. Nothing else in this part computes one property from another.
 */
using System.Collections.Generic;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Presentation.Charts
{
    // The rest of FormattedChartSnapshot: the constructor its factory (FormattedChartSnapshotFactory) calls. The formatted
    // parts come in as arguments; the plain settings are read from the chart's appearance settings, the legend placement
    // from the formatted theme.
    public partial class FormattedChartSnapshot
    {
        /// <summary>
        /// Only theme and chartAppearance are dereferenced here, so a null in either throws
        /// NullReferenceException. Every other argument is stored as given, null included.
        /// </summary>
        public FormattedChartSnapshot(
            IFormattedChartTheme theme,
            ChartAppearanceSettings chartAppearance,
            IFormattedChartTree majorTree,
            IFormattedChartTree minorTree,
            IDictionary<string, IFormattedChartCell> cells,
            FormattedChartAxisGroup xAxisGroup,
            FormattedChartAxisGroup yAxisGroup,
            IEnumerable<IChartNode> repeatXNodes,
            IEnumerable<IChartNode> repeatYNodes,
            IDictionary<int, string> hierarchyCaptions,
            ComponentValueInfo color,
            ComponentValueInfo labelColor,
            ComponentValueInfo increaseColor,
            ComponentValueInfo decreaseColor,
            ComponentValueInfo totalColor,
            IEnumerable<ChartShape> availableShapes,
            Dictionary<string, NodeFormatting> nodeFormatting,
            Dictionary<string, IntersectionFormatting> intersectionFormatting,
            AxisIndex majorAxisIndex,
            ClientSelections dataSelections)
        {
            // Each argument goes to the property of the same name, in parameter order; the theme
            // is read once more for LegendPlacement.
            Theme = theme;
            LegendPlacement = theme.LegendPlacement;
            MajorTree = majorTree;
            MinorTree = minorTree;
            Cells = cells;
            XAxisGroup = xAxisGroup;
            YAxisGroup = yAxisGroup;
            RepeatXNodes = repeatXNodes;
            RepeatYNodes = repeatYNodes;
            HierarchyCaptions = hierarchyCaptions;
            Color = color;
            LabelColor = labelColor;
            IncreaseColor = increaseColor;
            DecreaseColor = decreaseColor;
            TotalColor = totalColor;
            AvailableShapes = availableShapes;
            NodeFormatting = nodeFormatting;
            IntersectionFormatting = intersectionFormatting;
            MajorAxisIndex = majorAxisIndex;
            DataSelections = dataSelections;

            // From here on, each property takes the same-named setting from chartAppearance. The
            // exceptions are Title and LegendTitle (unwrapped), SeriesAreSwapped (from SwapSeries)
            // and SelectDataActive.
            TreeMapTheme = chartAppearance.TreeMapTheme;
            ChartType = chartAppearance.ChartType;
            Width = chartAppearance.Width;
            Height = chartAppearance.Height;
            MinWidth = chartAppearance.MinWidth;
            MinHeight = chartAppearance.MinHeight;
            // When the settings hold no title object, Title and LegendTitle are null; otherwise
            // they take that object's Value.
            Title = chartAppearance.Title?.Value;
            LegendTitle = chartAppearance.LegendTitle?.Value;
            UsePivotTableFormatting = chartAppearance.UsePivotTableFormatting;
            LabelOptions = chartAppearance.LabelOptions;
            UseChartColor = chartAppearance.UseChartColor;
            LabelsOutsidePie = chartAppearance.LabelsOutsidePie;
            ShowTotalLabel = chartAppearance.ShowTotalLabel;
            SeriesAreSwapped = chartAppearance.SwapSeries;
            // This is false both when SelectedData is null and when AnySelected is false; only
            // AnySelected being true makes it true.
            SelectDataActive = chartAppearance.SelectedData?.AnySelected ?? false;
            Transparent = chartAppearance.Transparent;
            Size = chartAppearance.Size;
            LineStyle = chartAppearance.LineStyle;
            MarkerType = chartAppearance.MarkerType;
            IsRepeatX = chartAppearance.IsRepeatX;
            IsRepeatY = chartAppearance.IsRepeatY;
            MultiChartRowCount = chartAppearance.MultiChartRowCount;
            MultiChartColumnCount = chartAppearance.MultiChartColumnCount;
            MapAppearance = chartAppearance.MapAppearance;
            TreatAggregatesAsTotals = chartAppearance.TreatAggregatesAsTotals;
        }
    }
}
