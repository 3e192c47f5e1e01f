using System.Drawing;
using GarmeFen.Portal.Printing;
using GarmeFen.Resources;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal
{
    /// <summary>
    /// Print sizes as the Web Forms views hand them to the client (pixels at the 96 px-per-inch layout scale) and the
    /// scale print images are rendered at (written from its callers: InteractiveResourceControl, CellSetViewBase,
    /// KpiController, ScorecardHelper, KpiPrintImageRenderer).
    /// </summary>
    public static class PrintResolution
    {
        /// <summary>Images for print are rendered at the print density: 300 dpi over the 96 px-per-inch layout.</summary>
        public const double PrintImageScaling = (double)PrintingResolution.DotPerInch / PrintingResolution.PixelsPerInch;

        /// <summary>The resource's page (size and orientation) in pixels.</summary>
        public static Size GetPageSize(IHasPrintSettings printSettingsHolder)
        {
            var options = printSettingsHolder.PrintSettings ?? new PrintOptions();
            return options.PageSize.AsPoints(options.Orientation).ToPixels().Value();
        }

        /// <summary>The page margins (kept in points) in pixels.</summary>
        public static PrintMargins GetMarginsPixels(PrintOptions printSettings)
        {
            var margins = printSettings?.Margins ?? PrintMargins.Default;
            return new PrintMargins(ToPixels(margins.Top), ToPixels(margins.Right), ToPixels(margins.Bottom), ToPixels(margins.Left));
        }

        private static int ToPixels(int points) => points * PrintingResolution.PixelsPerInch / PrintingResolution.PointPerInch;
    }
}
