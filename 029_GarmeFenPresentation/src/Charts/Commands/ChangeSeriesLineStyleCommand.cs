/*
 * Sets the series line style as a list of ints, which is supported only at chart and series level.
 * Null clears a series override.
 */
using System.Collections.Generic;
using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChangeSeriesLineStyleCommand : CascadingChartAppearanceCommand<List<int>>
    {
        public ChangeSeriesLineStyleCommand(IChartViewState viewState)
            : base(viewState)
        {
        }
        public List<int> LineStyle { get; set; }
        protected override List<int> NewValue { get { return LineStyle; } }
        protected override List<int> NodeState(SeriesAppearance appearance) { return appearance.LineStyle; }
        protected override void SetNodeState(SeriesAppearance appearance, List<int> newValue) { appearance.LineStyle = newValue; }
        /// <summary>
        /// Points carry no line style. Capture therefore records null and the set below does
        /// nothing, so the cell steps of the base command have no effect.
        /// </summary>
        protected override List<int> CellState(PointAppearance appearance) { return null; }
        protected override void SetCellState(PointAppearance appearance, List<int> newValue) { }
        protected override List<int> ChartState(ChartAppearanceSettings appearance) { return appearance.LineStyle; }
        /// <summary>
        /// A null reaching chart level, as a null LineStyle or a recorded null would, is stored as
        /// an empty list.
        /// </summary>
        protected override void SetChartState(ChartAppearanceSettings appearance, List<int> newValue) { appearance.LineStyle = newValue ?? new List<int>(); }
    }
}
