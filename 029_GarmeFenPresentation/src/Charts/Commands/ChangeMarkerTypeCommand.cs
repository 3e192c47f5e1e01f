/*
 * Sets the marker type, using a nullable marker type so that null can clear series and point
 * overrides. The chosen MarkerType becomes the nullable NewValue, which is therefore never null.
 */
using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChangeMarkerTypeCommand : CascadingChartAppearanceCommand<MarkerType?>
    {
        public ChangeMarkerTypeCommand(IChartViewState viewState)
            : base(viewState)
        {
        }
        public MarkerType MarkerType { get; set; }
        protected override MarkerType? NewValue { get { return MarkerType; } }
        protected override MarkerType? NodeState(SeriesAppearance appearance) { return appearance.MarkerType; }
        protected override void SetNodeState(SeriesAppearance appearance, MarkerType? newValue) { appearance.MarkerType = newValue; }
        protected override MarkerType? CellState(PointAppearance appearance) { return appearance.MarkerType; }
        protected override void SetCellState(PointAppearance appearance, MarkerType? newValue) { appearance.MarkerType = newValue; }
        protected override MarkerType? ChartState(ChartAppearanceSettings appearance) { return appearance.MarkerType; }
        /// <summary>
        /// A null here, possible when the recorded chart value was null, is stored as MarkerType's
        /// default value.
        /// </summary>
        protected override void SetChartState(ChartAppearanceSettings appearance, MarkerType? newValue) { appearance.MarkerType = newValue.GetValueOrDefault(); }
    }
}
