/*
 * Supplies a chart snapshot on demand by asking the injected generator for one with the flag set
 * to false; the print provider passes true instead.
 */
using GarmeFen.Portal.Models;
using GarmeFen.Presentation.Charts;

namespace GarmeFen.Portal.Printing.Resources.Charts
{
    public class CachedChartSnapshotProvider : IChartSnapshotProvider
    {
        private IChartSnapshotGenerator chartSnapshotGenerator;

        public CachedChartSnapshotProvider(IChartSnapshotGenerator chartSnapshotGenerator)
        {
            this.chartSnapshotGenerator = chartSnapshotGenerator;
        }

        public IFormattedChartSnapshot ChartSnapshot
        {
            // Each read calls the generator again; this class keeps no snapshot of its own.
            get { return chartSnapshotGenerator.Generate(false); }
        }
    }
}
