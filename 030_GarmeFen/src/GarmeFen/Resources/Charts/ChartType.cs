using Pelvazo.Attributes;

namespace GarmeFen.Resources.Charts
{
    /// <summary>
    /// There are no explicit values; appending keeps existing numbers, while inserting shifts every
    /// later member, such as those after Pie.
    /// </summary>
    [TypeScriptEnum("Pelvazo")]
    public enum ChartType
    {
        Column,
        StackedColumn,
        Bar,
        StackedBar,
        Line,
        Spline,
        Area,
        StackedArea,
        Pie,
        StackedArea100,
        StackedBar100,
        StackedColumn100,
        Point,
        Bubble,
        Pyramid,
        Funnel,
        WordCloud,
        ForceDirected,
        TreeMap,
        Donut,
        CircularGauge,
        ColumnMarker,
        BarMarker,
        Maps,
        Shapes,
        ColumnWaterfall,
        BarWaterfall,

        // Appended for ChartTypeHelper (another version's names). Aliases where a kind above is the same chart:
        // normalized = 100% stacked; the two map-shape kinds are Maps and Shapes. HistogramNegativeAllowed names
        // the last of the leading axis kinds (StackedArea, before Pie), which HasAxes compares against.
        NormalizedStackedArea = StackedArea100,
        NormalizedStackedBar = StackedBar100,
        FixedPolyLine = Maps,
        Polygon = Shapes,
        HistogramNegativeAllowed = StackedArea,
        Combination = 27
    }
}
