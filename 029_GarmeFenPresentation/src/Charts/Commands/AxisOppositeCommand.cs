/*
 * Undoable setting of one axis's IsOpposite flag, saving the old flag in Execute and writing it
 * back in Revert.
 */
namespace GarmeFen.Presentation.Charts.Commands
{
    public class AxisOppositeCommand : AxisCommand
    {
        private bool _previousIsOpposite;

        public AxisOppositeCommand(Resources.Charts.ChartAppearanceSettings appearanceSettings)
            : base(appearanceSettings)
        {
        }

        public bool IsOpposite { get; set; }

        public override void Execute()
        {
            // Must run before the write, or Revert would restore the new value instead of the old
            // one.
            _previousIsOpposite = Axis.IsOpposite;

            Axis.IsOpposite = IsOpposite;
        }

        public override void Revert()
        {
            Axis.IsOpposite = _previousIsOpposite;
        }
    }
}
