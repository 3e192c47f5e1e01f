/*
 * Works out one print scale for the design's table on a page. It computes the scale at which the
 * widest page fits across the page and the scale at which the table fits vertically. The design's
 * flags pick one of these, or their smaller value. The result is capped at 1.
 */
using System;
using System.Linq;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
    public class PrintDesignScaleCalculator : IPrintDesignScaleCalculator
    {
         private CellSetPrintDesign _printDesign;

         public PrintDesignScaleCalculator(CellSetPrintDesign printDesign)
         {
             _printDesign = printDesign;
         }

        public float CalculateScale(GarmeFen.Resources.Printing.Size<Pixels> pageSize, Pixels firstPageTableOffset)
        {
            var xScale = TheoreticallyCorrectXScale(pageSize);
            var yScale = TheoreticallyCorrectYScale(pageSize, firstPageTableOffset);

            // Only columns gives the horizontal scale, and only rows gives the vertical one.
            // Otherwise the smaller wins so both fit: x 0.8 and y 0.6 give 0.6.
            var scale = _printDesign.ScaledByColumnsOnly
                ? xScale
                : _printDesign.ScaledByRowsOnly
                    ? yScale
                    : Math.Min(xScale, yScale);

            const float maxScale = 1f;

            // The cap at 1 means a table that already fits is never enlarged.
            return Math.Min(maxScale, scale.RoundDown(3));

        }

        private float TheoreticallyCorrectXScale(GarmeFen.Resources.Printing.Size<Pixels> pageSize)
        {
            var xSpaceUsed = _printDesign.PaginationInfo.WidestPage?.SpaceUsed ?? 0f;
            // Written as !(x > 0) so that zero, negative and NaN all return 1, meaning no
            // horizontal scaling.
            if (!(xSpaceUsed > 0f))
            {
                return 1f;
            }

            var availableHorizontalSpace = pageSize.Width.Value;

            var xScale = availableHorizontalSpace / xSpaceUsed;
            return xScale;
        }

        private float TheoreticallyCorrectYScale(
            GarmeFen.Resources.Printing.Size<Pixels> pageSize,
            Pixels firstPageTableOffset)
        {
            // First() throws if RowPages is empty, so the design must have at least one row page.
            var ySpaceUsed = _printDesign.PaginationInfo.RowPages.First().SpaceUsed;
            // The first page loses the height taken by the table offset. With height 1000, offset
            // 200 and 1600 used, the ideal scale is 800/1600 = 0.5.
            var availableVerticalSpace = pageSize.Height.Value - firstPageTableOffset.Value;

            var idealYScale = availableVerticalSpace / ySpaceUsed;

            var tallestPageSpaceUsed = _printDesign.PaginationInfo.TallestPage?.SpaceUsed ?? 0f;
            // Later pages use the full height. A tallest page of 2500 gives 1000/2500 = 0.4, so
            // the minimum, 0.4, is returned. A missing or zero tallest page gives 1.
            var tallestPageScale = tallestPageSpaceUsed > 0f ? pageSize.Height.Value / tallestPageSpaceUsed : 1f;

            var yScale = Math.Min(idealYScale, tallestPageScale);
            return yScale;
        }
    }
}
