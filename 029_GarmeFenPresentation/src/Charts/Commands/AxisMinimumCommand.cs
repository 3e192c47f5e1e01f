/*
 * Undoable change of one axis's Minimum: Execute remembers the axis's current value and sets the
 * requested one, and Revert writes the remembered value back.
 */
using INTV = System.Double;
using NULLABLE_INTV = System.Nullable<double>;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class AxisMinimumCommand : AxisCommand
    {
        private NULLABLE_INTV _previousMinimum;

        public AxisMinimumCommand(Resources.Charts.ChartAppearanceSettings appearanceSettings)
            : base(appearanceSettings)
        {
        }

        public NULLABLE_INTV Minimum { get; set; }

        public override void Execute()
        {
            // Read before the write so the old value survives; null is saved and restored like any
            // other value.
            _previousMinimum = Axis.Minimum;

            Axis.Minimum = Minimum;
        }

        public override void Revert()
        {
            Axis.Minimum = _previousMinimum;
        }
    }
}
