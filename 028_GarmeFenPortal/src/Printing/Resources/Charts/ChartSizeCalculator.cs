/*
 * Works out a chart's print size from its appearance settings. The chart keeps its configured
 * width and height when both fit the available space. Otherwise Scaling.CalculateScaleFactor gives
 * one factor, which is applied to both dimensions.
 */
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Printing;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges;

namespace GarmeFen.Portal.Printing.Resources.Charts
{
    public class ChartSizeCalculator : IChartSizeCalculator
    {
        private ChartAppearanceSettings _chartAppearance;

        public ChartSizeCalculator(ChartAppearanceSettings chartAppearance)
        {
            _chartAppearance = chartAppearance;
        }

        public GarmeFen.Resources.Printing.Size<Pixels> GetSize(GarmeFen.Resources.Printing.Size<Pixels> availableSpace)
        {
            var chartSize = new GarmeFen.Resources.Printing.Size<Pixels>((Pixels)(float)_chartAppearance.Width, (Pixels)(float)_chartAppearance.Height);
            return ScaleChartDownIfTooBig(chartSize, availableSpace);
        }

        private static GarmeFen.Resources.Printing.Size<Pixels> ScaleChartDownIfTooBig(GarmeFen.Resources.Printing.Size<Pixels> chartSize, GarmeFen.Resources.Printing.Size<Pixels> availableSpace)
        {
            // The check is done per dimension, so one dimension that overflows is enough to shrink
            // the whole chart.
            if (chartSize.Width > availableSpace.Width || chartSize.Height > availableSpace.Height)
            {
                // The available space is passed as IntValue and the chart size as Value. The same
                // factor multiplies width and height, so the ratio between them is kept.
                var scaleToFit = (float)Scaling.CalculateScaleFactor(
                    chartSize.Width.Value,
                    chartSize.Height.Value,
                    availableSpace.Width.IntValue,
                    availableSpace.Height.IntValue);
                return new GarmeFen.Resources.Printing.Size<Pixels>(
                    (Pixels)(scaleToFit * chartSize.Width.Value),
                    (Pixels)(scaleToFit * chartSize.Height.Value));
            }

            // A chart that fits is returned at its configured size and is never enlarged.
            return new GarmeFen.Resources.Printing.Size<Pixels>(
                chartSize.Width,
                chartSize.Height);
        }
    }
}
