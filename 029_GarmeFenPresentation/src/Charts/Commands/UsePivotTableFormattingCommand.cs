/*
 * Toggles the chart's UsePivotTableFormatting flag as an undoable command. Execute records the
 * current flag before setting the new value, and Revert writes the recorded value back.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class UsePivotTableFormattingCommand : ICommand
    {
        private readonly ChartAppearanceSettings _appearanceSettings;

        private bool _previousUsePivotTableFormatting;

        public UsePivotTableFormattingCommand(ChartAppearanceSettings appearanceSettings)
        {
            _appearanceSettings = appearanceSettings;
        }

        public bool UsePivotTableFormatting { get; set; }

        public void Execute()
        {
            // Read before the assignment, so Revert restores the prior value.
            _previousUsePivotTableFormatting = _appearanceSettings.UsePivotTableFormatting;

            _appearanceSettings.UsePivotTableFormatting = UsePivotTableFormatting;
        }

        public void Revert()
        {
            _appearanceSettings.UsePivotTableFormatting = _previousUsePivotTableFormatting;
        }
    }
}
