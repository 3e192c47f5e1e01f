/*
 * Sets whether the base class's axis displays tick marks and records the previous setting so that
 * Revert can restore it.
 */
using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class DisplayAxisTicksCommand : AxisCommand
    {
        private bool _previousDisplayTicks;

        public DisplayAxisTicksCommand(ChartAppearanceSettings appearanceSettings) : base(appearanceSettings) { }

        public bool DisplayTicks { get; set; }

        public override void Execute()
        {
            _previousDisplayTicks = Axis.DisplayTicks;
            Axis.DisplayTicks = DisplayTicks;
        }

        public override void Revert()
        {
            // Without a prior Execute, this turns ticks off, the field's default being false.
            Axis.DisplayTicks = _previousDisplayTicks;
        }
    }
}
