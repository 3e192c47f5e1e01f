/*
 * Undoable setting of the axis group's IsInterlaced flag: Execute saves the current flag and
 * writes the requested one, and Revert writes the saved flag back.
 */
using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class AxisInterlacedCommand : AxisGroupCommand
    {
        private bool _previousIsInterlaced;

        public AxisInterlacedCommand(ChartAppearanceSettings appearanceSettings)
            : base(appearanceSettings)
        {
        }

        public bool IsInterlaced { get; set; }

        public override void Execute()
        {
            // Captured before the write so Revert sees the pre-Execute state; a Revert with no
            // prior Execute writes false.
            _previousIsInterlaced = AxisGroup.IsInterlaced;

            AxisGroup.IsInterlaced = IsInterlaced;
        }

        public override void Revert()
        {
            AxisGroup.IsInterlaced = _previousIsInterlaced;
        }
    }
}
