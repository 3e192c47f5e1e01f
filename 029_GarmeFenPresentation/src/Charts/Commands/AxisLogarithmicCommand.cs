/*
 * Undoable switch of an axis's IsLogarithmic flag that also nulls the axis's Minimum, Maximum and
 * Interval on Execute, with Revert restoring all four values.
 */
using INTV = System.Double;
using NULLABLE_INTV = System.Nullable<double>;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class AxisLogarithmicCommand : AxisCommand
    {
        private bool _previousIsLogarithmic;
        private NULLABLE_INTV _previousMinimum;
        private NULLABLE_INTV _previousMaximum;
        private NULLABLE_INTV _previousInterval;

        public AxisLogarithmicCommand(Resources.Charts.ChartAppearanceSettings appearanceSettings)
            : base(appearanceSettings)
        {
        }

        public bool IsLogarithmic { get; set; }

        public override void Execute()
        {
            // All four are captured before any write, so Revert can bring back the bounds wiped
            // below and not only the flag.
            _previousIsLogarithmic = Axis.IsLogarithmic;
            _previousMinimum = Axis.Minimum;
            _previousMaximum = Axis.Maximum;
            _previousInterval = Axis.Interval;

            Axis.IsLogarithmic = IsLogarithmic;
            // Bounds are nulled even when IsLogarithmic equals the current flag; for example, a
            // Minimum of 10 becomes null and returns only through Revert.
            Axis.Minimum = null;
            Axis.Maximum = null;
            Axis.Interval = null;
        }

        public override void Revert()
        {
            Axis.IsLogarithmic = _previousIsLogarithmic;
            Axis.Minimum = _previousMinimum;
            Axis.Maximum = _previousMaximum;
            Axis.Interval = _previousInterval;
        }
    }
}
