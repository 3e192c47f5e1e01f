/*
 * Converts sizes between pixels, points and inches, and derives page sizes from paper size and
 * orientation. Inch values divide points by 72, the number of points per inch. The Minus helpers
 * subtract width and height for any unit type through dynamic dispatch. The paper table gives
 * portrait sizes in points, which landscape swaps.
 */
using System.Drawing;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing
{
    public static class SizeExtensions
    {
        public static Size<Points> ToPoints(this Size<Pixels> pixels)
        {
            return new Size<Points>(pixels.Width.ToPoints(), pixels.Height.ToPoints());
        }

        public static Size Value(this Size<Pixels> pixels)
        {
            // Casting to int drops any fraction, so 10.9 pixels becomes 10.
            return new Size((int)pixels.Width.Value, (int)pixels.Height.Value);
        }
        
        public static Size<Pixels> ToPixels(this Size<Points> points)
        {
            return new Size<Pixels>(points.Width.ToPixels(), points.Height.ToPixels());
        }

        public static SizeF ToInches(this Size<Points> points)
        {
            // For example, 612 by 792 points gives 8.5 by 11 inches.
            return new SizeF(points.Width.Value/72, points.Height.Value/72);
        }

        public static RectangleF ToInches(this Rectangle<Points> points)
        {
            return new RectangleF(points.X.Value / 72, points.Y.Value / 72, points.Width.Value / 72, points.Height.Value / 72);
        }

        public static Size<Points> AsPoints(this PrintPageSize pageSize, PrintPageOrientation orientation)
        {
            var points = PrintPageSizeAsPoints(pageSize);
            if (orientation == PrintPageOrientation.Landscape)
            {
                // Landscape swaps width and height, so the default 595 by 842 becomes 842 by 595.
                return new Size<Points>(points.Height, points.Width);
            }
            return points;
        }

        public static Size<TUnit> Minus<TUnit>(this Size<TUnit> size, TUnit width, TUnit height)
        {
            // dynamic lets the subtraction use whatever minus operator the unit type defines,
            // found at runtime. A unit without one fails when called, not at compile time.
            dynamic dSize = size;
            dynamic dWidth = width;
            dynamic dHeight = height;
            var newSize = new Size<TUnit>(dSize.Width - dWidth, dSize.Height - dHeight);

            return newSize;
        }

        public static Size<TUnit> MinusWidth<TUnit>(this Size<TUnit> size, TUnit width)
        {
            // For a struct unit, default(TUnit) is its zero value, so only the width shrinks.
            return Minus(size, width, default(TUnit));
        }

        public static Size<TUnit> MinusHeight<TUnit>(this Size<TUnit> size, TUnit height)
        {
            return Minus(size, default(TUnit), height);
        }

        private static Size<Points> PrintPageSizeAsPoints(PrintPageSize pageSize)
        {
            switch (pageSize)
            {
                case PrintPageSize.A3:
                    return new Size<Points>(842,1190);
                case PrintPageSize.A5:
                    return new Size<Points>(420, 595);
                case PrintPageSize.Legal:
                    return new Size<Points>(612, 1008);
                case PrintPageSize.Letter:
                    return new Size<Points>(612, 792);
                default:
                    // Any size not listed falls back to 595 by 842 points.
                    return new Size<Points>(595, 842);
            }
        }
    }
}
