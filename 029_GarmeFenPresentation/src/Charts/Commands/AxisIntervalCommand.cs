/*
 * Undoable change of one axis's Interval: Execute remembers the axis's current value and sets the
 * requested one, and Revert puts the remembered value back.
 */
using INTV = System.Double;
using NULLABLE_INTV = System.Nullable<double>;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class AxisIntervalCommand : AxisCommand
    {
        private NULLABLE_INTV _previousInterval;

        public AxisIntervalCommand(Resources.Charts.ChartAppearanceSettings appearanceSettings)
            : base(appearanceSettings)
        {
        }

        /// <summary>
        /// Null is a legal request and is written to the axis as given, not skipped.
        /// </summary>
        public NULLABLE_INTV Interval { get; set; }

        public override void Execute()
        {
            _previousInterval = Axis.Interval;

            Axis.Interval = Interval;
        }

        public override void Revert()
        {
            Axis.Interval = _previousInterval;
        }
    }
}
