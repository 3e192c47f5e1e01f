/*
 * Undoable command that sets the multi-chart row count, which may be null, on the appearance
 * settings given at construction. The old count is saved in Execute and restored in Revert.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChangeMultiChartRowCountCommand : ICommand
    {
        /// <summary>
        /// This keeps the settings object passed in, whereas the column-count command looks its
        /// settings up through the view state on each access.
        /// </summary>
        private readonly ChartAppearanceSettings _appearance;
        private int? _previousNumRows;

        public ChangeMultiChartRowCountCommand(ChartAppearanceSettings appearance)
        {
            _appearance = appearance;
        }

        public int? NumRows { get; set; }

        public void Execute()
        {
            _previousNumRows = _appearance.MultiChartRowCount;
            
            _appearance.MultiChartRowCount = NumRows;
        }

        public void Revert()
        {
            _appearance.MultiChartRowCount = _previousNumRows;
        }
    }
}
