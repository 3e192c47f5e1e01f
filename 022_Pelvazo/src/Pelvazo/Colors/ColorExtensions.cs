/*
 * Bridges System.Drawing colors, HTML color text and the WPF System.Windows.Media.Color. The A, R,
 * G and B channels are copied one to one in both directions.
 */
using System;
using System.Drawing;
using System.Globalization;
using Pelvazo.Attributes;
using XamlColor = System.Windows.Media.Color;

namespace Pelvazo.Colors {
	public static class ColorExtensions {
		public static XamlColor HtmlToXamlColor (this string htmlColor) {
			if (htmlColor == null)
				throw new ArgumentNullException ("htmlColor");
			var drawingColor = ColorTranslator.FromHtml (htmlColor);
			var color = drawingColor.ToXamlColor ();
			return color;
		}

		public static Color HtmlToColor (this string htmlColor) {
			if (htmlColor == null)
				throw new ArgumentNullException ("htmlColor");
			return ColorTranslator.FromHtml (htmlColor);
		}

		public static string ToCssRgbaColor (this string htmlColor, int opacityPercent) {
			var color = htmlColor.HtmlToColor ();
			// The color's own alpha is ignored and replaced by the percent over 100, printed with
			// invariant culture so the decimal mark is a dot: 40 gives rgba(r,g,b,0.4).
			return string.Format (CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3})", color.R, color.G, color.B, opacityPercent/100d);
		}

		[SuppressParameterCheck ("color", "It's a struct.")]
		public static XamlColor ToXamlColor (this Color color) {
			return new XamlColor {
				A = color.A,
				R = color.R,
				G = color.G,
				B = color.B
			};
		}

		public static string ToXamlColorArgb (this Color color) {
			// Formats through the WPF color's ToString, which includes the alpha channel.
			return color.ToXamlColor ().ToString ();
		}

		[SuppressParameterCheck ("color", "It's a struct.")]
		public static Color ToColor (this XamlColor color) {
			return Color.FromArgb (color.A, color.R, color.G, color.B);
		}
	}
}
