/*
 * Undoable command that sets the chart's IsRepeatX flag to the requested value rather than
 * flipping it, and restores the previous flag on Revert.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ToggleRepeatXCommand : ICommand
    {
        private readonly ChartAppearanceSettings appearance;
        private bool _previousIsRepeatX;

        public ToggleRepeatXCommand(ChartAppearanceSettings appearance)
        {
            this.appearance = appearance;
        }

        public bool IsRepeatX { get; set; }

        public void Execute()
        {
            // Saved on each Execute; Revert before any Execute sets the flag to false.
            _previousIsRepeatX = appearance.IsRepeatX;
            appearance.IsRepeatX = IsRepeatX;
        }

        public void Revert()
        {
            appearance.IsRepeatX = _previousIsRepeatX;
        }
    }
}
