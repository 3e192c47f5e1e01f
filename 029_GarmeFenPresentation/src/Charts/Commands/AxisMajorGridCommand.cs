/*
 * Undoable setting of the axis group's DisplayMajorGrid flag: Execute saves the current flag and
 * writes the requested one, and Revert writes the saved flag back.
 */
using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class AxisMajorGridCommand : AxisGroupCommand
    {
        private bool _previousDisplayMajorGrid;

        public AxisMajorGridCommand(ChartAppearanceSettings appearanceSettings)
            : base(appearanceSettings)
        {
        }

        public bool DisplayMajorGrid { get; set; }

        public override void Execute()
        {
            // Saved first so Revert restores the state from just before Execute; a Revert without
            // Execute writes false.
            _previousDisplayMajorGrid = AxisGroup.DisplayMajorGrid;

            AxisGroup.DisplayMajorGrid = DisplayMajorGrid;
        }

        public override void Revert()
        {
            AxisGroup.DisplayMajorGrid = _previousDisplayMajorGrid;
        }
    }
}
