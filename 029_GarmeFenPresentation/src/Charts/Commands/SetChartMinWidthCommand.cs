/*
 * Undoable command that sets the chart's minimum width to MinWidth and keeps the previous value
 * for Revert.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class SetChartMinWidthCommand : ICommand
    {
        private readonly ChartAppearanceSettings appearanceSettings;
        private int _previousMinWidth;

        public SetChartMinWidthCommand(ChartAppearanceSettings appearanceSettings)
        {
            this.appearanceSettings = appearanceSettings;
        }

        public int MinWidth { get; set; }

        public void Execute()
        {
            // Saved before the write, but only the value from the latest Execute is kept; Revert
            // before any Execute writes zero.
            _previousMinWidth = appearanceSettings.MinWidth;
            appearanceSettings.MinWidth = MinWidth;
        }

        public void Revert()
        {
            appearanceSettings.MinWidth = _previousMinWidth;
        }
    }
}
