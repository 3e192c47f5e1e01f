/*
 * Sizes a chart inside a dashboard cell. It takes all the available space when no pivot table is
 * shown. Otherwise it fills the available width and keeps the chart's configured width/height
 * ratio.
 */
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;
using GarmeFen.Portal.Printing.Resources.Charts;

namespace GarmeFen.Portal.Printing.Resources.Dashboards
{
    public class DashboardChartSizeCalculator : IChartSizeCalculator
    {
        private CellSetResource _cellSetResource;

        public DashboardChartSizeCalculator(CellSetResource cellSetResource)
        {
            _cellSetResource = cellSetResource;
        }
        
        public GarmeFen.Resources.Printing.Size<Pixels> GetSize(GarmeFen.Resources.Printing.Size<Pixels> availableSpace)
        {
            // With no pivot table the chart takes the whole cell, whatever its configured size.
            if (!_cellSetResource.DisplayPivotTable)
            {
                return availableSpace;
            }

            return ScaleToFitPageWidth(availableSpace);
        }

        private GarmeFen.Resources.Printing.Size<Pixels> ScaleToFitPageWidth(GarmeFen.Resources.Printing.Size<Pixels> availableSpace)
        {
            // Available width 800 and appearance 1000×600 give a scale of 0.8 and a height of 480.
            // A wider cell enlarges the chart.
            var scale = availableSpace.Width.Value / _cellSetResource.ChartAppearance.Width;
            return new GarmeFen.Resources.Printing.Size<Pixels>(
                availableSpace.Width,
                (Pixels)(_cellSetResource.ChartAppearance.Height * scale));
        }
    }
}
