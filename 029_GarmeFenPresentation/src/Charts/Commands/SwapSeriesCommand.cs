/*
 * Undoable command that sets the chart's SwapSeries flag and swaps the nodes of its selected data
 * on both Execute and Revert.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class SwapSeriesCommand : ICommand
    {
        private readonly ChartAppearanceSettings appearanceSettings;
        private bool _previousSwapSeries;

        public SwapSeriesCommand(ChartAppearanceSettings appearanceSettings)
        {
            this.appearanceSettings = appearanceSettings;
        }

        public bool SwapSeries { get; set; }

        public void Execute()
        {
            _previousSwapSeries = appearanceSettings.SwapSeries;
            appearanceSettings.SwapSeries = SwapSeries;
            // Swaps unconditionally, even when SwapSeries already held the requested value; Revert
            // swaps again to undo it.
            appearanceSettings.SelectedData.SwapNodes();
        }

        public void Revert()
        {
            appearanceSettings.SwapSeries = _previousSwapSeries;
            appearanceSettings.SelectedData.SwapNodes();
        }
    }
}
