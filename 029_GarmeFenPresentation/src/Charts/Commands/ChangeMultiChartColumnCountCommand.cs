/*
 * Undoable command that sets the multi-chart column count, which may be null, on the chart
 * appearance that the view state exposes. The old count is saved in Execute and written back in
 * Revert.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChangeMultiChartColumnCountCommand : ICommand
    {
        private readonly IChartViewState _chartViewState;
        private int? _previousNumColumns;

        public ChangeMultiChartColumnCountCommand(IChartViewState chartViewState)
        {
            _chartViewState = chartViewState;
        }

        public int? NumColumns { get; set; }

        public void Execute()
        {
            _previousNumColumns = Settings.MultiChartColumnCount;

            Settings.MultiChartColumnCount = NumColumns;
        }

        public void Revert()
        {
            Settings.MultiChartColumnCount = _previousNumColumns;
        }

        /// <summary>
        /// The settings are read from the view state on every access instead of being stored.
        /// Execute and Revert therefore act on whatever appearance object the view state holds at
        /// the time each one runs.
        /// </summary>
        private ChartAppearanceSettings Settings
        {
            get { return _chartViewState.ChartAppearance; }
        }
    }
}
