/*
 * Undoable command that sets the chart's IsRepeatY flag to the requested value rather than
 * flipping it, and restores the previous flag on Revert.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ToggleRepeatYCommand : ICommand
    {
        private readonly ChartAppearanceSettings appearance;
        private bool _previousIsRepeatY;

        public ToggleRepeatYCommand(ChartAppearanceSettings appearance)
        {
            this.appearance = appearance;
        }

        public bool IsRepeatY { get; set; }

        public void Execute()
        {
            // Saved on each Execute; Revert before any Execute sets the flag to false.
            _previousIsRepeatY = appearance.IsRepeatY;
            appearance.IsRepeatY = IsRepeatY;
        }

        public void Revert()
        {
            appearance.IsRepeatY = _previousIsRepeatY;
        }
    }
}
