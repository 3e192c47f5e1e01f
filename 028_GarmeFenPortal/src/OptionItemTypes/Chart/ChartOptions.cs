/*
 * Declares empty internal classes; the namespace name Chart is also the name of the View.Chart
 * class, so references may need qualifying.
 */
namespace GarmeFen.Portal.OptionItemTypes.Chart;

internal class ChartType;

internal class Legend;

internal class ChartTitle;

internal class ResetOptions;

internal class ToggleRepeatX;

internal class ToggleRepeatY;

internal class MultiChartColumnCount;

internal class MultiChartRowCount;

internal class UsePivotTableFormatting;

internal class TreeMapTheme;

internal class TreatAggregatesAsTotals;
