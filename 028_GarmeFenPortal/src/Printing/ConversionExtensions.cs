using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing
{
	/// <summary>
	/// Provides helper methods that convert between point and pixel sizing units
	/// for the given context: 96dpi @ 100% screen resolution.
	/// </summary>
	public static class ConversionExtensions
	{
		/// <summary>
		/// At 96 dpi one pixel is 0.75 points; for example, 96px is 72pt.
		/// </summary>
		public static Points ToPoints(this Pixels pixels)
		{
			return new Points(pixels.Value * 0.75F);
		}

		public static Pixels ToPixels(this Points points)
		{
			// For example, 72pt is 96px. Callers that need whole pixels must round the result
			// themselves.
			return new Pixels(points.Value / 0.75F);
		}
	}
}
