/*
 * Supplies the page size and the vertical offset at which the pivot table starts on its page,
 * after the title and an optional chart scaled down to fit the page.
 */
using System;
using System.Linq;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets.PageBreakPreview
{
    public class PivotTablePaginationPageInformation
    {
        private readonly Pixels _titleHeight;
        private readonly CellSetResource _cellSetResource;

        public PivotTablePaginationPageInformation(Pixels titleHeight,
                                                   Size<Pixels> pageSize,
                                                   CellSetResource cellSetResource)
        {
            _titleHeight = titleHeight;
            _cellSetResource = cellSetResource;
            PageSize = pageSize;
        }

        public Size<Pixels> PageSize { get; private set; }

        public Pixels FirstPageOffset
        {
            get
            {
                // E.g. a title of 40 plus a chart of 1100 on a page 1000 high gives 1140 % 1000 =
                // 140, rounded up.
                return (Pixels)Math.Ceiling((_titleHeight + PrintedChartHeight).Value % PageSize.Height.Value);
            }
        }

        private Pixels PrintedChartHeight
        {
            get { return (Pixels)(_cellSetResource.DisplayChart ? _cellSetResource.ChartAppearance.Height * ChartAspectRatio : 0f); }
        }

        private float ChartAspectRatio
        {
            get
            {
                // Never above 1, so a chart is shrunk to fit the page but never enlarged; e.g. a
                // 1200x600 chart on an 800x1000 page gives min(1, 0.67, 1.67) = 0.67.
                return new[] { 1f, PageSize.Width.Value / _cellSetResource.ChartAppearance.Width, PageSize.Height.Value / _cellSetResource.ChartAppearance.Height }.Min();
            }
        }
    }
}
