/*
 * HSL-based color adjustments, plus conversions between HTML hex text and a decimal number holding
 * red in its low byte. Each adjuster reads hue, saturation, lightness and opacity, changes one of
 * them and rebuilds the color through ColorFactory.FromHsla, which keeps alpha as opacity.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Pelvazo.Colors {
	public static class ColorExtensionMethods {
		public static Color RotateHue (this Color color, float hueAdjust) {
			// The second modulo keeps negative results in 0–360: a hue of 30 adjusted by -90 gives
			// -60 % 360 = -60, then +360 = 300, then 300 % 360 = 300.
			return ColorFactory.FromHsla (((color.GetHue () + hueAdjust) % 360f + 360f) % 360f, color.GetSaturation (), color.GetLightness (), color.GetOpacity ());
		}

		public static Color Saturate (this Color color, float percentSaturated) {
			// Moves saturation the given percentage of the way toward 1: 0.4 at 50 percent becomes
			// 0.4 + 0.6 × 0.5 = 0.7.
			var saturation = color.GetSaturation () + (1 - color.GetSaturation ())*(percentSaturated/100f);
			return ColorFactory.FromHsla (color.GetHue (), saturation, color.GetLightness (), color.GetOpacity ());
		}

		public static Color Desaturate (this Color color, float percentDesaturation) {
			var saturation = color.GetSaturation ()*(100 - percentDesaturation)/100;
			return ColorFactory.FromHsla (color.GetHue (), saturation, color.GetLightness (), color.GetOpacity ());
		}

		public static Color SetSaturation (this Color color, float saturation) {
			if (saturation > 1 || saturation < 0)
				throw new ArgumentException ("saturation must be between 0 and 1.", "saturation");
			return ColorFactory.FromHsla (color.GetHue (), saturation, color.GetLightness (), color.GetOpacity ());
		}

		public static Color Lighten (this Color color, float percentLighter) {
			var lightness = color.GetLightness () + (1f - color.GetLightness ())*(percentLighter/100f);
			return ColorFactory.FromHsla (color.GetHue (), color.GetSaturation (), lightness, color.GetOpacity ());
		}

		public static Color Darken (this Color color, float percentDarker) {
			// Scales lightness down by the percentage: 0.6 at 50 becomes 0.3. Lighten mirrors this
			// toward 1.
			var lightness = color.GetLightness ()*(100 - percentDarker)/100f;
			return ColorFactory.FromHsla (color.GetHue (), color.GetSaturation (), lightness, color.GetOpacity ());
		}

		public static Color SetLightness (this Color color, float lightness) {
			if (lightness > 1 || lightness < 0)
				throw new ArgumentException ("lightness must be between 0 and 1.", "lightness");
			return ColorFactory.FromHsla (color.GetHue (), color.GetSaturation (), lightness, color.GetOpacity ());
		}

		public static Color SetOpacity (this Color color, float alpha) {
			// Alpha is expected in 0–1 and is truncated after scaling, so 0.5 gives 127. Values
			// outside 0–1 make FromArgb throw.
			return Color.FromArgb ((int) (alpha*255.0f), color);
		}

		public static float GetOpacity (this Color color) {
			return color.A/255.0f;
		}

		public static Color Contrast (this Color color, float contrastAmount) {
			if (contrastAmount > 100 || contrastAmount < -100)
				throw new ArgumentException ("contrastAmount must be between -100 and 100.", "contrastAmount");

			// A positive amount moves toward the opposite end, so dark colors lighten and light
			// ones darken, giving a contrasting color. A negative amount pushes the color further
			// toward its own end. Lightness of exactly 0.5 counts as dark.
			var lighten = (color.GetLightness () > 0.5) != (contrastAmount > 0);
			if (lighten)
				return color.Lighten (Math.Abs (contrastAmount));

			return color.Darken (Math.Abs (contrastAmount));
		}

		/// <summary>
		/// Lightness isn't properly exposed by the Color class (which chooses to call it "Brightness"), 
		/// so we need to expose it with the proper definition.
		/// </summary>
		public static float GetLightness (this Color color) {
			return color.GetBrightness ();
		}

		public static string GetHtmlColorFromCubeColor (this string cubeColor) {
			if (string.IsNullOrEmpty (cubeColor))
				throw new ArgumentNullException ("cubeColor");

			uint colorValue;
			// Text that does not parse as an unsigned number gives an empty string. Only null or
			// empty input throws.
			if (!uint.TryParse (cubeColor, NumberStyles.Any, CultureInfo.InvariantCulture, out colorValue))
				return string.Empty;

			var right = colorValue & 0x000000ff;
			var middle = colorValue & 0x0000ff00;
			var left = colorValue & 0x00ff0000;
			// Swaps the low and third bytes and drops the top byte, turning the stored
			// blue-green-red order into HTML order: 255 becomes 0xFF0000, written #FF0000.
			colorValue = (right << 16) | middle | (left >> 16);

			// PadLeft restores leading zeros: 16711680 (0xFF0000) becomes 0xFF and is written
			// #0000FF.
			var hex = "#" + colorValue.ToString ("X", CultureInfo.InvariantCulture).PadLeft (6, '0');
			return hex;
		}

		public static string GetCubeColorFromHtmlColor (string htmlColor) {
			if (string.IsNullOrEmpty (htmlColor)) return null;

			var color = ColorTranslator.FromHtml (htmlColor);
			// Inverse of GetHtmlColorFromCubeColor. Red goes in the low byte and blue in the
			// third, alpha is dropped, and the result is decimal text: #FF0000 gives 255.
			var cubeColor = ((uint) color.B << 16 | (uint) color.G << 8 | color.R).ToString (CultureInfo.InvariantCulture);
			return cubeColor;
		}

		/// <summary>
		/// Accepts 3, 4, 6 or 8 hex digits in either case, with an optional leading #.
		/// </summary>
		static readonly Regex HexColor = new Regex ("^#?(([0-9a-f]{3})|([0-9a-f]{4})|([0-9a-f]{6})|([0-9a-f]{8}))$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

		public static bool IsValidHexColor (this string color) {
			return HexColor.IsMatch (color);
		}
	}
}
