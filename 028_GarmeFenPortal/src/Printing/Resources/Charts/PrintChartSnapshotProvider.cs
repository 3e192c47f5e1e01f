/*
 * Supplies a chart snapshot by asking the injected generator for one with the flag set to true,
 * the only difference from the cached provider, which passes false.
 */
using GarmeFen.Portal.Models;
using GarmeFen.Presentation.Charts;

namespace GarmeFen.Portal.Printing.Resources.Charts
{
    public class PrintChartSnapshotProvider : IChartSnapshotProvider
    {
        private IChartSnapshotGenerator chartSnapshotGenerator;

        public PrintChartSnapshotProvider(IChartSnapshotGenerator chartSnapshotGenerator)
        {
            this.chartSnapshotGenerator = chartSnapshotGenerator;
        }

        public IFormattedChartSnapshot ChartSnapshot
        {
            // Each read calls the generator anew; no result is held here.
            get { return chartSnapshotGenerator.Generate(true); }
        }
    }
}
