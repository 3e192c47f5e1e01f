/*
 * Undoable command that sets the chart's minimum height to MinHeight and saves the previous value
 * on Execute for Revert.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class SetChartMinHeightCommand : ICommand
    {
        private readonly ChartAppearanceSettings appearanceSettings;
        private int _previousMinHeight;

        public SetChartMinHeightCommand(ChartAppearanceSettings appearanceSettings)
        {
            this.appearanceSettings = appearanceSettings;
        }

        public int MinHeight { get; set; }

        public void Execute()
        {
            // Overwritten on each Execute, so Revert undoes only the latest one; Revert without
            // any Execute writes zero.
            _previousMinHeight = appearanceSettings.MinHeight;
            appearanceSettings.MinHeight = MinHeight;            
        }

        public void Revert()
        {
            appearanceSettings.MinHeight = _previousMinHeight;     
        }
    }
}
