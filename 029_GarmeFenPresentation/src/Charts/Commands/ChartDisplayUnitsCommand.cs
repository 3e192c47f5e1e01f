/*
 * Sets the display units of the base class's axis to ChartDisplayUnits and records the previous
 * unit type so that Revert can restore it.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Olap;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChartDisplayUnitsCommand : AxisCommand
    {
        private DisplayUnitType _previousChartDisplayUnits;

        public ChartDisplayUnitsCommand(ChartAppearanceSettings appearanceSettings) : base(appearanceSettings) { }

        public DisplayUnitType ChartDisplayUnits { get; set; }

        public override void Execute()
        {
            _previousChartDisplayUnits = Axis.ChartDisplayUnits;
            Axis.ChartDisplayUnits = ChartDisplayUnits;
        }

        public override void Revert()
        {
            Axis.ChartDisplayUnits = _previousChartDisplayUnits;
        }
    }
}
