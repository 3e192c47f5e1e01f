/*
 * Holds one string for each chart ribbon control, covering chart type, legend, series, labels,
 * axes, number formatting, gridlines, sizing and increase, decrease and total colours. It has no
 * logic of its own, and every property stays null until it is assigned.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts;

/// <summary>
/// As a record, two instances are equal only when every property matches. Since all setters are
/// public, changing a property also changes the hash code, so don't mutate an instance while it is
/// used as a key.
/// </summary>
[UsedInTypeScript]
public record ChartRibbonItems
{
    public string ChartType { get; set; }

    public string Legend { get; set; }

    public string SeriesPlotType { get; set; }

    /// <summary>
    /// This flag is a string rather than a bool, like every other flag here, and the record neither
    /// parses nor validates it.
    /// </summary>
    public string TreatAggregatesAsTotals { get; set; }

    /// <summary>
    /// Determines whether to use the pivot table formatting,
    /// for instance for drilldown or chart drilldown
    /// </summary>
    public string UsePivotTableFormatting { get; set; }

    public string ChartSelectionColor { get; set; }

    public string ChartSeriesSizeDropDown { get; set; }

    public string LineStyleDropDown { get; set; }

    public string MarkerTypeDropDown { get; set; }

    public string SelectData { get; set; }

    public string Transparent { get; set; }

    public string ChartDisplayLabels { get; set; }

    public string ChartDisplayLabelsOptions { get; set; }

    public string LabelColor { get; set; }

    public string UseChartColor { get; set; }

    public string LabelsOutsidePie { get; set; }

    public string ShowTotalLabel { get; set; }

    public string ChartSeriesXAxis { get; set; }

    public string ChartSeriesYAxis { get; set; }

    public string SwapSeries { get; set; }

    public string TreeMapTheme { get; set; }

    public string ExplodedSegments { get; set; }

    public string ToggleRepeatX { get; set; }

    public string ToggleRepeatY { get; set; }

    /// <summary>
    /// Counts and sizes such as this one, MinWidth and MinHeight are strings too. No range check
    /// happens here, and an unset value is null, not zero.
    /// </summary>
    public string MultiChartColumnCount { get; set; }

    public string MultiChartRowCount { get; set; }

    public string SetMinSizeToCurrent { get; set; }

    public string MinWidth { get; set; }

    public string MinHeight { get; set; }

    public string XAxisInterlaced { get; set; }

    public string XAxisMinorGridlines { get; set; }

    public string XAxisMajorGridlines { get; set; }

    public string YAxisInterlaced { get; set; }

    public string YAxisMinorGridlines { get; set; }

    public string YAxisMajorGridlines { get; set; }

    public string AxisSelect { get; set; }

    public string ChartDisplayFormat { get; set; }

    /// <summary>
    /// Decimal places are stored as text, so a value like "2" is not checked for being a whole,
    /// non-negative number.
    /// </summary>
    public string ChartDecimalPlaces { get; set; }

    public string ChartCurrencySymbol { get; set; }

    public string ChartDisplayUnits { get; set; }

    public string ChartCustomNumberFormat { get; set; }

    public string DisplayTicks { get; set; }

    public string DisplayLabels { get; set; }

    public string AxisLogarithmic { get; set; }

    public string AxisReversed { get; set; }

    public string AxisOpposite { get; set; }

    public string AxisTitle { get; set; }

    public string AxisReset { get; set; }

    public string AxisDelete { get; set; }

    /// <summary>
    /// The record does not enforce any order between AxisMinimum and AxisMaximum, or a positive
    /// AxisInterval.
    /// </summary>
    public string AxisMinimum { get; set; }

    public string AxisMaximum { get; set; }

    public string AxisInterval { get; set; }

    /// <summary>
    /// IncreaseColor, DecreaseColor and TotalColor are independent strings, and nothing here checks
    /// their colour format.
    /// </summary>
    public string IncreaseColor { get; set; }

    public string DecreaseColor { get; set; }

    public string TotalColor { get; set; }
}
