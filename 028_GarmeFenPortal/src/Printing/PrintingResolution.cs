/*
 * Constants for converting between screen pixels, points and print dots.
 */
namespace GarmeFen.Portal.Printing
{
    public static class PrintingResolution
    {
        /// <summary>
        /// 72 / 96 is 0.75, so a 96-pixel inch becomes 72 points.
        /// </summary>
        public const float PointsPerPixels = 72f / 96f;
        public const int DotPerInch = 300;
        public const int PixelsPerInch = 96;
        public const int PointPerInch = 72;
    }
}
