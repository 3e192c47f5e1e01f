/*
 * Sets the axis's number of decimal places to ChartDecimalPlaces and keeps the old count so that
 * Revert can restore it.
 */
using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChartDecimalPlacesCommand : AxisCommand
    {
        private int _previousDecimalPlaces;

        public ChartDecimalPlacesCommand(ChartAppearanceSettings appearanceSettings) : base(appearanceSettings) { }

        public int ChartDecimalPlaces { get; set; }

        public override void Execute()
        {
            _previousDecimalPlaces = Axis.ChartDecimalPlaces;
            Axis.ChartDecimalPlaces = ChartDecimalPlaces;
        }

        public override void Revert()
        {
            // Revert without a prior Execute sets the axis to zero, the field's default.
            Axis.ChartDecimalPlaces = _previousDecimalPlaces;
        }
    }
}
