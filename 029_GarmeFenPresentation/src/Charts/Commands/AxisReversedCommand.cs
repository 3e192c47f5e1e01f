/*
 * Undoable setting of one axis's IsReversed flag, saving the old flag in Execute and writing it
 * back in Revert.
 */
namespace GarmeFen.Presentation.Charts.Commands
{
    public class AxisReversedCommand : AxisCommand
    {
        private bool _previousIsReversed;

        public AxisReversedCommand(Resources.Charts.ChartAppearanceSettings appearanceSettings)
            : base(appearanceSettings)
        {
        }

        public bool IsReversed { get; set; }

        public override void Execute()
        {
            // Must run before the write, or Revert would restore the new value instead of the old
            // one.
            _previousIsReversed = Axis.IsReversed;

            Axis.IsReversed = IsReversed;
        }

        public override void Revert()
        {
            Axis.IsReversed = _previousIsReversed;
        }
    }
}
