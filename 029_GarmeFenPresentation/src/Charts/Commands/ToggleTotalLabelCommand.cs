/*
 * Undoable command that sets the chart's ShowTotalLabel to an explicit value rather than flipping
 * it, and restores the previous setting on Revert.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ToggleTotalLabelCommand : ICommand
    {
        private readonly ChartAppearanceSettings chartAppearance;
        private bool _previousShowTotalLabel;

        public ToggleTotalLabelCommand(ChartAppearanceSettings chartAppearance)
        {
            this.chartAppearance = chartAppearance;
        }

        public bool ShowTotalLabel { get; set; }

        public void Execute()
        {
            // Revert without a prior Execute sets ShowTotalLabel to false, the default for bool.
            _previousShowTotalLabel = chartAppearance.ShowTotalLabel;
            chartAppearance.ShowTotalLabel = ShowTotalLabel;
        }

        public void Revert()
        {
            chartAppearance.ShowTotalLabel = _previousShowTotalLabel;
        }
    }
}
