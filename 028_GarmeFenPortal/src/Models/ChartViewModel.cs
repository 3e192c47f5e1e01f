/*
 * View model for a chart: the formatted snapshot, whether its aspect ratio is preserved, and the
 * inherited view-state key.
 */
using GarmeFen.Presentation.Charts;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Models
{
    public class ChartViewModel : ResourceViewModel
    {
        public ChartViewModel(string viewStateKey) : base(viewStateKey) { }

        public IFormattedChartSnapshot FormattedSnapshot;
        public bool PreserveAspectRatio;
    }
}
