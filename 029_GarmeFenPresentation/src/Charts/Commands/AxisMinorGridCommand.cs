/*
 * Undoable setting of the axis group's DisplayMinorGrid flag: Execute saves the current flag and
 * writes the requested one, and Revert writes the saved flag back.
 */
using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class AxisMinorGridCommand : AxisGroupCommand
    {
        private bool _previousDisplayMinorGrid;

        public AxisMinorGridCommand(ChartAppearanceSettings appearanceSettings)
            : base(appearanceSettings)
        {
        }

        public bool DisplayMinorGrid { get; set; }

        public override void Execute()
        {
            // Saved first so Revert restores the state from just before Execute; a Revert without
            // Execute writes false.
            _previousDisplayMinorGrid = AxisGroup.DisplayMinorGrid;

            AxisGroup.DisplayMinorGrid = DisplayMinorGrid;
        }

        public override void Revert()
        {
            AxisGroup.DisplayMinorGrid = _previousDisplayMinorGrid;
        }
    }
}
