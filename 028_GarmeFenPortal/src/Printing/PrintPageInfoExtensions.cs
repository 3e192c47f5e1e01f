/*
 * Computes a page's printable area from its paper size, orientation and margins. The bottom margin
 * is enlarged by the page-number band so that content never overlaps the page number.
 */
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing
{
	public static class PrintPageInfoExtensions
	{
		/// <summary>
		/// Extra pixels removed from the printable height only; the width is left unchanged.
		/// </summary>
		internal const int PhantomPrintableHeightBuffer = 2;

		/// <summary>
		/// Determines the size of the area inside a single page,
		/// excluding print margins.
		/// </summary>
		/// <returns> The printable size of a page, without margins. </returns>
		public static Size<Pixels> GetPrintableAreaSize(this IPrintPageInfo pageInfo)
		{
			PrintMargins pageMargins = pageInfo.GetFullMargins();
			// The margins are subtracted in points and the result is converted to pixels only
			// afterwards.
			Size<Pixels> unmodifiedPageSize = pageInfo.PageSize.AsPoints(pageInfo.Orientation).Minus(pageMargins.Width, pageMargins.Height).ToPixels();
			// The height loses the buffer after conversion; for example, a height of 1000 pixels
			// becomes 998, while the width stays at its integer value.
			return new Size<Pixels>((Pixels)unmodifiedPageSize.Width.IntValue, (Pixels)(unmodifiedPageSize.Height.IntValue - PhantomPrintableHeightBuffer));
		}

		public static Rectangle<Points> GetPrintableArea(this IPrintPageInfo pageInfo)
		{
			PrintMargins pageMargins = pageInfo.GetFullMargins();
			Size<Points> pageSizeLessMargins = pageInfo.PageSize.AsPoints(pageInfo.Orientation).Minus(pageMargins.Width, pageMargins.Height);
			// Unlike GetPrintableAreaSize, the result stays in points, has no buffer, and is
			// placed at the left and top margins.
			return new Rectangle<Points>((Points)pageMargins.Left, (Points)pageMargins.Top, (Points)pageSizeLessMargins.Width.Value, (Points)pageSizeLessMargins.Height.Value);
		}

		public static PrintMargins GetFullMargins(this IPrintPageInfo pageInfo)
		{
			// Both printable-area methods call this, so both exclude the page-number height along
			// with the ordinary margins.
			return pageInfo.Margins.AddBottom(pageInfo.PageNumberInfo.Height);
		}
	}
}
