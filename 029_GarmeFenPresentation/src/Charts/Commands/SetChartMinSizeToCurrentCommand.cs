/*
 * Undoable command that sets the chart's minimum width and height to its current width and height,
 * and restores both earlier minimums on Revert.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class SetChartMinSizeToCurrentCommand : ICommand
    {
        private readonly ChartAppearanceSettings appearanceSettings;
        private int _previousMinWidth;
        private int _previousMinHeight;

        public SetChartMinSizeToCurrentCommand(ChartAppearanceSettings appearanceSettings)
        {
            this.appearanceSettings = appearanceSettings;
        }

        public void Execute()
        {
            _previousMinWidth = appearanceSettings.MinWidth;
            // For example, a chart 800 wide with a minimum width of 300 gets a minimum of 800, and
            // Revert puts 300 back; height is handled the same way, independently.
            appearanceSettings.MinWidth = appearanceSettings.Width;

            _previousMinHeight = appearanceSettings.MinHeight;
            appearanceSettings.MinHeight = appearanceSettings.Height;
        }

        public void Revert()
        {
            appearanceSettings.MinWidth = _previousMinWidth;
            appearanceSettings.MinHeight = _previousMinHeight;
        }
    }
}
