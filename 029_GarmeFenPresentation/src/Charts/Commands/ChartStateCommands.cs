/*
 * Defines cascading appearance commands for transparency, label colour and label options, and for
 * the selection colour and series size commands below. Each command supplies the new value plus
 * getters and setters for its property at the series (node), point (cell) and chart levels. The
 * CascadingChartAppearanceCommand base decides which of those levels it touches. The chart-level
 * setters handle null in their own way: they turn it into false or the default size, or they skip
 * the write for label options.
 */
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Themes;
using Pelvazo.Text;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class TransparentCommand : CascadingChartAppearanceCommand<bool?>
    {
        public TransparentCommand(IChartViewState viewState) : base(viewState) { }

        /// <summary>
        /// Transparent is a plain bool, so NewValue is never null for this command.
        /// </summary>
        public bool Transparent { get; set; }

        protected override bool? NewValue => Transparent;

        protected override bool? NodeState(SeriesAppearance appearance) => appearance.Transparent;

        protected override bool? CellState(PointAppearance appearance) => appearance.Transparent;

        protected override bool? ChartState(ChartAppearanceSettings appearance) => appearance.Transparent;

        protected override void SetNodeState(SeriesAppearance appearance, bool? newValue) => appearance.Transparent = newValue;

        protected override void SetCellState(PointAppearance appearance, bool? newValue) => appearance.Transparent = newValue;

        /// <summary>
        /// A null chart-level value becomes false, the default of bool.
        /// </summary>
        protected override void SetChartState(ChartAppearanceSettings appearance, bool? newValue) => appearance.Transparent = newValue ?? default;
    }

    public class LabelColorCommand : CascadingChartAppearanceCommand<string>
    {
        public LabelColorCommand(IChartViewState viewState) : base(viewState) { }

        public ComponentValueInfo Color { get; set; }

        /// <summary>
        /// A missing Color gives null, and an empty expression also becomes null, so both are
        /// stored the same way.
        /// </summary>
        private string ColorExpression => Color?.Expression.NullIfEmpty();

        protected override string NewValue => ColorExpression;

        protected override string NodeState(SeriesAppearance appearance) => appearance.LabelColor;

        protected override string CellState(PointAppearance appearance) => appearance.LabelColor;

        protected override string ChartState(ChartAppearanceSettings appearance) => appearance.LabelColor;

        protected override void SetNodeState(SeriesAppearance appearance, string newValue) => appearance.LabelColor = newValue;

        protected override void SetCellState(PointAppearance appearance, string newValue) => appearance.LabelColor = newValue;

        protected override void SetChartState(ChartAppearanceSettings appearance, string newValue) => appearance.LabelColor = newValue;
    }

    public class LabelOptionsCommand : CascadingChartAppearanceCommand<LabelOptions?>
    {
        public LabelOptionsCommand(IChartViewState viewState) : base(viewState) { }
        
        /// <summary>
        /// Nullable, so the command may carry no options. A null is stored at node and cell level
        /// but is ignored at chart level.
        /// </summary>
        public LabelOptions? LabelOptions { get; set; }

        protected override LabelOptions? NewValue => LabelOptions;

        protected override LabelOptions? NodeState(SeriesAppearance appearance) => appearance.LabelOptions;

        protected override LabelOptions? CellState(PointAppearance appearance) => appearance.LabelOptions;

        protected override LabelOptions? ChartState(ChartAppearanceSettings appearance) => appearance.LabelOptions;

        protected override void SetNodeState(SeriesAppearance appearance, LabelOptions? newValue) => appearance.LabelOptions = newValue;

        protected override void SetCellState(PointAppearance appearance, LabelOptions? newValue) => appearance.LabelOptions = newValue;

        protected override void SetChartState(ChartAppearanceSettings appearance, LabelOptions? newValue)
        {
            // A null value leaves the chart's label options unchanged and does not clear them.
            if (newValue != null)
            {
                appearance.LabelOptions = newValue.Value;
            }
        }
    }
}

namespace GarmeFen.Presentation.Charts.Commands
{
    /// <summary>
    /// Cascading colour of the selected series or points (the whole chart when nothing is
    /// selected); an empty colour expression becomes null, as the label colour's does.
    /// </summary>
    public class ChangeSelectionColorCommand : CascadingChartAppearanceCommand<string>
    {
        public ChangeSelectionColorCommand(IChartViewState viewState) : base(viewState) { }

        public ComponentValueInfo Color { get; set; }

        /// <summary>
        /// Same handling as LabelColorCommand's ColorExpression, written inline.
        /// </summary>
        protected override string NewValue => Color?.Expression.NullIfEmpty();

        protected override string NodeState(SeriesAppearance appearance) => appearance.Color;

        protected override string CellState(PointAppearance appearance) => appearance.Color;

        protected override string ChartState(ChartAppearanceSettings appearance) => appearance.Color;

        protected override void SetNodeState(SeriesAppearance appearance, string newValue) => appearance.Color = newValue;

        protected override void SetCellState(PointAppearance appearance, string newValue) => appearance.Color = newValue;

        protected override void SetChartState(ChartAppearanceSettings appearance, string newValue) => appearance.Color = newValue;
    }

    /// <summary>
    /// Cascading series size (one of <see cref="ChartAppearanceSettings.AvailableSizes"/>). Points
    /// carry no size, so nothing is captured or set for them; the chart level falls back to the
    /// default size.
    /// </summary>
    public class ChangeSeriesSizeCommand : CascadingChartAppearanceCommand<int?>
    {
        public ChangeSeriesSizeCommand(IChartViewState viewState) : base(viewState) { }

        /// <summary>
        /// A plain int, so NewValue is never null for this command.
        /// </summary>
        public int Size { get; set; }

        protected override int? NewValue => Size;

        protected override int? NodeState(SeriesAppearance appearance) => appearance.Size;

        protected override int? CellState(PointAppearance appearance) => null;

        protected override int? ChartState(ChartAppearanceSettings appearance) => appearance.Size;

        protected override void SetNodeState(SeriesAppearance appearance, int? newValue) => appearance.Size = newValue;

        protected override void SetCellState(PointAppearance appearance, int? newValue) { }

        /// <summary>
        /// A null chart-level size resets to ChartAppearanceSettings.DefaultSize; for example, null
        /// gives DefaultSize and 3 gives 3.
        /// </summary>
        protected override void SetChartState(ChartAppearanceSettings appearance, int? newValue) => appearance.Size = newValue ?? ChartAppearanceSettings.DefaultSize;
    }
}
