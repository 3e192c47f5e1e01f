/*
 * Undoable change of one axis's Maximum: Execute remembers the axis's current value and sets the
 * requested one, and Revert writes the remembered value back.
 */
using INTV = System.Double;
using NULLABLE_INTV = System.Nullable<double>;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class AxisMaximumCommand : AxisCommand
    {
        private NULLABLE_INTV _previousMaximum;

        public AxisMaximumCommand(Resources.Charts.ChartAppearanceSettings appearanceSettings)
            : base(appearanceSettings)
        {
        }

        public NULLABLE_INTV Maximum { get; set; }

        public override void Execute()
        {
            // Read before the write so the old value survives; null is saved and restored like any
            // other value.
            _previousMaximum = Axis.Maximum;

            Axis.Maximum = Maximum;
        }

        public override void Revert()
        {
            Axis.Maximum = _previousMaximum;
        }
    }
}
