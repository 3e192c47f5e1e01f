/*
 * Holds the formatted state of one chart: size, titles, major and minor trees, cells, label and
 * colour options, axis groups, theme, map settings and node and intersection formatting. Most
 * properties are get-only, so they can be assigned only when an instance of this partial class is
 * constructed. `DataSelections` and `TreatAggregatesAsTotals` are the only ones that can be
 * reassigned afterwards.
 */
using System.Collections.Generic;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources;
using Pelvazo.Attributes;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Themes;
using Pelvazo.Olap;

namespace GarmeFen.Presentation.Charts
{
	public partial class FormattedChartSnapshot : IFormattedChartSnapshot
	{
		public LegendPlacement LegendPlacement { get; }
		public TreeMapTheme TreeMapTheme { get; }
		public ChartType ChartType { get; }
		public int Width { get; }
		public int Height { get; }
		public int MinWidth { get; }
		public int MinHeight { get; }
		public string Title { get; }
		public IEnumerable<IChartNode> RepeatXNodes { get; }
		public IEnumerable<IChartNode> RepeatYNodes { get; }
		public IFormattedChartTree MajorTree { get; }
		public IFormattedChartTree MinorTree { get; }
		public bool UsePivotTableFormatting { get; }
		public IDictionary<string, IFormattedChartCell> Cells { get; }
		public string LegendTitle { get; }
		public IDictionary<int, string> HierarchyCaptions { get; }
		public LabelOptions LabelOptions { get; }
		public ComponentValueInfo LabelColor { get; }
		public bool UseChartColor { get; }
		public bool LabelsOutsidePie { get; }
		public bool ShowTotalLabel { get; }
		public bool SeriesAreSwapped { get; }
		public bool SelectDataActive { get; }
		public ComponentValueInfo Color { get; }
		public ComponentValueInfo IncreaseColor { get; }
		public ComponentValueInfo DecreaseColor { get; }
		public ComponentValueInfo TotalColor { get; }
		public bool Transparent { get; }
		public int Size { get; }
		/// <summary>
		/// The property cannot be reassigned, but the list it returns can still be changed by
		/// callers.
		/// </summary>
		public List<int> LineStyle { get; }
		public MarkerType MarkerType { get; }
		public bool IsRepeatX { get; }
		public bool IsRepeatY { get; }
		public int? MultiChartRowCount { get; }
		public int? MultiChartColumnCount { get; }
		public AxisIndex MajorAxisIndex { get; }
		/// <summary>
		/// This property has a public setter, so its value can change after the snapshot is built.
		/// </summary>
		public ClientSelections DataSelections { get; set; }
		public FormattedChartAxisGroup XAxisGroup { get; }
		public FormattedChartAxisGroup YAxisGroup { get; }
		public IFormattedChartTheme Theme { get; }
		public MapAppearanceSettings MapAppearance { get; }
		public IEnumerable<ChartShape> AvailableShapes { get; }
		/// <summary>
		/// Like `LineStyle`, this dictionary and the one below can be changed in place even though
		/// their properties are get-only.
		/// </summary>
		public Dictionary<string, NodeFormatting> NodeFormatting { get; }
		public Dictionary<string, IntersectionFormatting> IntersectionFormatting { get; }
		public bool TreatAggregatesAsTotals { get; set; }
	}
}
