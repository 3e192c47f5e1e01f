using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Resources.CellSets;
using Pelvazo.Olap;
using Pelvazo.Reflection;
using Pelvazo.Text;

namespace GarmeFen.Resources.Charts
{
    /// <summary>
    /// Contains appearance settings for a chart or multiset. These settings don't affect the query being run.
    /// </summary>
    [Serializable]
    public class ChartAppearanceSettings
    {
        /// <summary>
        /// Sizes a user can pick for series size; DefaultSize is one of them.
        /// </summary>
        public static readonly IEnumerable<int> AvailableSizes = new[] { 1, 2, 5, 8, 10 };
        public const int DefaultSize = 2;
        public const int DefaultMinWidth = 100;
        public const int DefaultMinHeight = 100;
        public static readonly string DefaultIncreaseColor = "#63c45a";
        public static readonly string DefaultDecreaseColor = "#e65353";
        public static readonly string DefaultTotalColor = "#65b8dc";

        public ChartAppearanceSettings()
        {
            ResetDefaults();
        }

        /// <summary>
        /// Shallow copy: the copy shares XAxes, YAxes, Series, Points, SelectedData, LineStyle and
        /// MapAppearance with this instance, so changing one of those objects in place changes
        /// both.
        /// </summary>
        public ChartAppearanceSettings CreateCopy()
        {
            return (ChartAppearanceSettings) MemberwiseClone();
        }

        /// <summary>
        /// Copies the other settings member by member onto this instance, so reference-type
        /// settings end up shared with the other instance.
        /// </summary>
        public void RestoreFrom(ChartAppearanceSettings other)
        {
            this.ShallowCopyFrom(other);
        }

        public ChartType ChartType { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// The minimum generated chart width (in pixels). The actual width will never be lower than this, but it
        /// can be higher - for example, if the chart legend is wider, or if the chart is horizontal.
        /// </summary>
        public int MinWidth { get; set; }

        /// <summary>
        /// The minimum generated chart height (in pixels). The actual height will never be lower than this, but it
        /// can be higher - for example, if the chart legend is taller, or if the chart is vertical.
        /// </summary>
        public int MinHeight { get; set; }

        public LocalizableString? Title { get; set; }

        public LocalizableString? LegendTitle { get; set; }

        public TreeMapTheme TreeMapTheme { get; set; }

        public XChartAxisGroup XAxes { get; set; }

        public YChartAxisGroup YAxes { get; set; }

        public string? Color { get; set; }

        public string IncreaseColor { get; set; }

        public string DecreaseColor { get; set; }

        public string TotalColor { get; set; }

        public bool Transparent { get; set; }

        /// <summary>
        /// Width or size used for series drawing when a series gives none of its own; defaults to
        /// DefaultSize.
        /// </summary>
        public int Size { get; set; }

        public List<int>? LineStyle { get; set; }

        public MarkerType MarkerType { get; set; }

        public bool UsePivotTableFormatting { get; set; }

        public ChartSelections SelectedData { get; set; }

        public LabelOptions LabelOptions { get; set; }

        public string? LabelColor { get; set; }

        public SeriesAppearanceContainer Series { get; set; }

        public PointAppearanceContainer Points { get; set; }

        public bool UseChartColor { get; set; }

        public bool TreatAggregatesAsTotals { get; set; }

        public bool SwapSeries { get; set; }

        /// <summary>
        /// Indicates whether labels should be outside the outer radius of a Pie chart.
        /// </summary>
        public bool LabelsOutsidePie { get; set; }

        /// <summary>
        /// Should the first XAxis be repeated on the other side of the chart?
        /// </summary>
        public bool IsRepeatX { get; set; }

        /// <summary>
        /// Should the first YAxis be repeated on the other side of the chart?
        /// </summary>
        public bool IsRepeatY { get; set; }

        public bool ShowTotalLabel { get; set; }

        /// <summary>
        /// How many rows should be displayed in a multichart. Null if it should be automatically determined. Never
        /// specified by the user. Only used if <see cref="IChartGenerationData.Projection" /> == Flat.
        /// </summary>
        public int? MultiChartRowCount { get; set; }

        /// <summary>
        /// How many columns should be displayed in a multichart. Null if it should be automatically determined. Never
        /// specified by the user. Only used if <see cref="IChartGenerationData.Projection" /> == Flat.
        /// </summary>
        public int? MultiChartColumnCount { get; set; }
        
        public MapAppearanceSettings MapAppearance { get; set; }

        /// <summary>
        /// Axis0 picks the X axes; every other index picks the Y axes.
        /// </summary>
        public ChartAxisGroup GetAxisGroup(AxisIndex index)
        {
            return index == AxisIndex.X ? XAxes : YAxes;
        }

        /// <summary>
        /// After this call, every reference-type setting listed in the attribute is non-null, which
        /// is why the constructor calls it.
        /// </summary>
        [MemberNotNull(nameof(XAxes), nameof(YAxes), nameof(Series), nameof(Points), nameof(SelectedData),
            nameof(IncreaseColor), nameof(DecreaseColor), nameof(TotalColor), nameof(LineStyle), nameof(MapAppearance))]
        public void ResetDefaults()
        {
            // Assigns the shared default axis groups rather than new instances.
            XAxes = XChartAxisGroup.Default;
            YAxes = YChartAxisGroup.Default;
            // Fresh containers and lists on each reset, so no per-series or per-point choices
            // survive a reset.
            Series = new SeriesAppearanceContainer();
            Points = new PointAppearanceContainer();
            ChartType = ChartType.Column;
            LabelOptions = LabelOptions.None;
            LabelColor = null;
            UseChartColor = false;
            // Width and height default to 600 by 400, well above the 100 by 100 minimums.
            Width = 600;
            Height = 400;
            MinWidth = DefaultMinWidth;
            MinHeight = DefaultMinHeight;
            Title = null;
            LegendTitle = null;
            UsePivotTableFormatting = true;
            TreeMapTheme = TreeMapTheme.GradientByLevel;
            LabelsOutsidePie = false;
            ShowTotalLabel = true;
            IsRepeatX = false;
            IsRepeatY = false;
            SwapSeries = false;
            SelectedData = new ChartSelections();
            // Null means no chart-wide colour is forced.
            Color = null;
            IncreaseColor = DefaultIncreaseColor;
            DecreaseColor = DefaultDecreaseColor;
            TotalColor = DefaultTotalColor;
            Transparent = false;
            Size = DefaultSize;
            LineStyle = new List<int>();
            MarkerType = MarkerType.None;
            MultiChartRowCount = null;
            MultiChartColumnCount = null;
            MapAppearance = new MapAppearanceSettings();
        }
    }
}
