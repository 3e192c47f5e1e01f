/*
 * Builds System.Drawing colors from CSS rgb() and rgba() text, hex strings, color names and HSLA
 * values. Parse tries rgba first, then rgb, and falls back to FromHexOrName. The adjusters in
 * ColorExtensionMethods rebuild their colors through FromHsla.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Pelvazo.Colors {
	public static class ColorFactory {
		/// <summary>
		/// Matches only the whole string, allowing at most one space after each comma. Channels are
		/// not range-checked here, so rgb(300,0,0) reaches FromArgb, which throws.
		/// </summary>
		static readonly Regex RgbRegex = new Regex (@"^rgb\((\d+),\s?(\d+),\s?(\d+)\)$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

		/// <summary>
		/// The alpha group takes forms such as 1, .5 or 0.75, but no sign or exponent.
		/// </summary>
		static readonly Regex RgbaRegex = new Regex (@"^rgba\((\d+),\s?(\d+),\s?(\d+),\s?(\d*\.?\d+)\)$", RegexOptions.IgnoreCase | RegexOptions.Compiled);


		public static Color Parse (string value) {
			var cssRgba = ParseAsCssRgba (value);
			if (cssRgba != null)
				return cssRgba.Value;

			var cssRgb = ParseAsCssRgb (value);
			if (cssRgb != null)
				return cssRgb.Value;

			// try parsing named colors and hex triplets
			return FromHexOrName (value);
		}

		/// <summary>
		/// Will create a color from a color name or hex.
		/// </summary>
		/// <param name="colorNameOrHex">The color name or hex value (rrggbb or #rrggbb).</param>
		public static Color FromHexOrName (string colorNameOrHex) {

			// A bare hex string gets its #, so ff0000 becomes #ff0000.
			if (colorNameOrHex.IsValidHexColor () && !colorNameOrHex.StartsWith ("#", StringComparison.Ordinal))
				// Add the # if it is missing
				colorNameOrHex = "#" + colorNameOrHex;

			// Expand the short #argb form to #aarrggbb
			if (colorNameOrHex.Length == 5 && colorNameOrHex.StartsWith ("#", StringComparison.Ordinal) && colorNameOrHex.IsValidHexColor ())
				colorNameOrHex = "#" + new string (colorNameOrHex[1], 2) + new string (colorNameOrHex[2], 2) + new string (colorNameOrHex[3], 2) + new string (colorNameOrHex[4], 2);

			// By now a four-digit form has been widened to eight by doubling each digit: #f80c
			// becomes #ff8800cc. Text that still lacks a # is treated as a color name.
			if (colorNameOrHex.StartsWith ("#", StringComparison.Ordinal))
				return ColorTranslator.FromHtml (colorNameOrHex);
			return Color.FromName (colorNameOrHex);
		}

		static Color? ParseAsCssRgb (string cssRgb) {
			var rgb = RgbRegex.Match (cssRgb);
			if (!rgb.Success)
				return null;

			var r = int.Parse (rgb.Groups[1].Value, CultureInfo.InvariantCulture);
			var g = int.Parse (rgb.Groups[2].Value, CultureInfo.InvariantCulture);
			var b = int.Parse (rgb.Groups[3].Value, CultureInfo.InvariantCulture);
			return Color.FromArgb (r, g, b);
		}

		static Color? ParseAsCssRgba (string cssRgba) {
			var rgba = RgbaRegex.Match (cssRgba);
			if (!rgba.Success)
				return null;

			var r = int.Parse (rgba.Groups[1].Value, CultureInfo.InvariantCulture);
			var g = int.Parse (rgba.Groups[2].Value, CultureInfo.InvariantCulture);
			var b = int.Parse (rgba.Groups[3].Value, CultureInfo.InvariantCulture);
			var a = double.Parse (rgba.Groups[4].Value, CultureInfo.InvariantCulture);
			// The CSS alpha of 0–1 is scaled to 0–255 and truncated: 0.5 gives 127.
			return Color.FromArgb ((int) (a*255.0), r, g, b);
		}

		/// <summary>
		/// Creates a color from hue (in degrees), saturation, lightness and opacity (each within 0.00 - 1.00)
		/// </summary>
		public static Color FromHsla (float hue, float saturation, float lightness, float opacity) {
			// Hue becomes a fraction of the circle, and the three channels sample it a third of a
			// turn apart.
			hue /= 360f;
			int r, g, b;
			// With no saturation the result is a gray whose channels all equal lightness × 255,
			// truncated.
			if (saturation == 0) {
				r = g = b = (int) (lightness*255);
			}
			else {
				double tempColor2;
				// tempColor2 is the top of the channel range and tempColor1 its mirror about
				// lightness. Lightness 0.25 with saturation 1 gives 0.5 and 0.0, and lightness
				// 0.75 with saturation 0.5 gives 0.875 and 0.625.
				if (lightness <= 0.5) {
					tempColor2 = lightness*(1+ saturation);
				}
				else {
					tempColor2 = (lightness + saturation) - (lightness*saturation);
				}
				var tempColor1 = 2*lightness - tempColor2;

				// For hue 0, saturation 1 and lightness 0.5 the bounds are 1 and 0, and the
				// channels come out as 255, 0 and 0.
				r = (int) (HueToRgb (tempColor1, tempColor2, hue + (1f/3f))*255);
				g = (int) (HueToRgb (tempColor1, tempColor2, hue)*255);
				b = (int) (HueToRgb (tempColor1, tempColor2, hue - (1f/3f))*255);
			}
			return Color.FromArgb ((int) (opacity*255), r, g, b);
		}

		/// <summary>
		/// Wraps hue once into 0–1, then returns a level that rises from magic1 to magic2 over the
		/// first sixth, holds at magic2 until one half, falls back by two thirds, and stays at
		/// magic1 after that.
		/// </summary>
		static double HueToRgb (double magic1, double magic2, float hue) {
			if (hue < 0)
				hue += 1;
			if (hue > 1)
				hue -= 1;
			if (6*hue < 1)
				return (magic1 + (magic2 - magic1)*hue*6);
			if (2*hue < 1)
				return magic2;
			if (3*hue < 2)
				return (magic1 + (magic2 - magic1)*((2f/3f) - hue)*6);
			return magic1;
		}
	}
}
