/*
 * Carries the formatting of one chart series. NodeFormattingFactory copies its values from a
 * SeriesAppearance, and colours arrive as theme component values.
 */
#nullable disable
namespace GarmeFen.Presentation.Charts
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Pelvazo.Attributes;
    using GarmeFen.Resources.Charts;
    using GarmeFen.Resources.Themes;

    [UsedInTypeScript]
    public class NodeFormatting
    {
        public ChartType? ChartType { get; set; }
        public ComponentValueInfo Color { get; set; }
        public bool? Transparent { get; set; }
        public int? Size { get; set; }
        /// <summary>
        /// The factory assigns the appearance's list reference here, so both objects share one
        /// list.
        /// </summary>
        public List<int> LineStyle { get; set; }
        public MarkerType? MarkerType { get; set; }
        public LabelOptions? LabelOptions { get; set; }
        public ComponentValueInfo LabelColor { get; set; }
    }
}
