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
        BarWaterfall
    }
}
