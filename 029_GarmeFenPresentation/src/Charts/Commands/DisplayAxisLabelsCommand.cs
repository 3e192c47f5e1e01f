using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts.Commands
{
    /// <summary>
    /// Shows or hides the axis labels for the axis and keeps the old flag for Revert.
    /// </summary>
    public class DisplayAxisLabelsCommand : AxisCommand
    {
        private bool _previousDisplayLabels;

        public DisplayAxisLabelsCommand(ChartAppearanceSettings appearanceSettings) : base(appearanceSettings) { }

        public bool DisplayLabels { get; set; }

        public override void Execute()
        {
            _previousDisplayLabels = Axis.DisplayLabels;
            Axis.DisplayLabels = DisplayLabels;
        }

        public override void Revert()
        {
            Axis.DisplayLabels = _previousDisplayLabels;
        }
    }
}
