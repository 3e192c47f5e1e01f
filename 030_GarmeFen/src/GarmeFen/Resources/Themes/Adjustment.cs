/*
 * Parses a theme component adjustment (an amount, a type and a direction) and applies it to
 * component values. Lengths are scaled by a percentage. Colors written as hex, names, rgb() or
 * rgba() are parsed into System.Drawing.Color, changed by contrast, saturation, lightness, alpha,
 * darken/lighten or a swatch step, and written back as CSS text. AdjustComponent changes values
 * and GetComponentCaptionSuffix builds the matching caption text; both dispatch on ComponentType
 * and leave other types alone. In absolute Default mode the amount is a swatch index into a
 * six-entry lightness table, chosen by the color's lightness band.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using Serilog;
using Pelvazo.Colors;
using Pelvazo.Text;

namespace GarmeFen.Resources.Themes
{
	public class Adjustment
	{
		/// <summary>
		/// Length of every table from GetSwatchLightnessAdjustments, so the valid swatch indexes
		/// are 0 to 5.
		/// </summary>
		private const int NumberOfSwatchColors = 6;

		/// <summary>
		/// Applied after whitespace is stripped, so "rgb(255, 0, 0)" matches; each channel allows 1
		/// to 3 digits.
		/// </summary>
		private static readonly Regex RgbPattern =
			new Regex(@"^rgb\((\d{1,3}),(\d{1,3}),(\d{1,3})\)$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

		/// <summary>
		/// The alpha group takes 0 or 1 with up to two decimals, such as 0.5 or 1.0.
		/// </summary>
		private static readonly Regex RgbaPattern =
			new Regex(@"^rgba\((\d{1,3}),(\d{1,3}),(\d{1,3}),([01](\.\d{1,2})?)\)$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

		private readonly int amount;
		private readonly AdjustmentDirection direction;
		private readonly AdjustmentType type;

		public Adjustment(int amount, AdjustmentType type = AdjustmentType.Default,
			AdjustmentDirection direction = AdjustmentDirection.Relative)
		{
			this.amount = amount;
			this.type = type;
			this.direction = direction;
		}

		public int Amount
		{
			get { return amount; }
		}

		public string GetComponentCaptionSuffix(ComponentType componentType, string referencedComponentValue)
		{
			switch (componentType)
			{
				case ComponentType.Length:
					return LengthCaptionSuffix();
				case ComponentType.Color:
					return ColorCaptionSuffix(referencedComponentValue);
				default:
					return String.Empty;
			}
		}

		private string LengthCaptionSuffix()
		{
			// Example: amount 150 gives " x 150%".
			return " x " + amount.ToPlainString() + "%";
		}

		private string ColorCaptionSuffix(string referencedComponentValue)
		{
			// Only absolute color adjustments get a suffix, which reports the swatch step for the
			// referenced color. For example, lightness 0.5 with amount 4 gives -25, which prints
			// as ", 25% " followed by ThemeText.Darker. A step of 0 also takes the Darker text,
			// because the test is strictly greater than zero.
			if (direction == AdjustmentDirection.Absolute)
			{
				Color color = ColorFactory.FromHexOrName(referencedComponentValue);
				int changeAmount = GetSwatchLightnessAdjustment(color);
				return ", " + Math.Abs(changeAmount).ToPlainString() + "% " + (changeAmount > 0 ? ThemeText.Lighter : ThemeText.Darker);
			}

			return String.Empty;
		}

		[return: NotNullIfNotNull("originalValue")]
		public string AdjustComponent(string originalValue, ComponentType componentType)
		{
			// Null passes straight through, as the NotNullIfNotNull attribute promises callers.
			if (originalValue == null)
			{
				return null;
			}

			switch (componentType)
			{
				case ComponentType.Length:
					return AdjustLength(originalValue);
				case ComponentType.Color:
					return AdjustColor(originalValue);
				default:
					return originalValue;
			}
		}

		private string AdjustLength(string originalValue)
		{
			// Zero or negative amounts leave the length untouched.
			if (amount > 0)
			{
				var unit = new Unit(originalValue, CultureInfo.InvariantCulture);

				// Values of 1 or less are scaled only when enlarging past 100%. At 50, "12px"
				// gives 6px and "1px" stays "1px"; at 200, "1px" gives 2px.
				if (unit.Value > 1 || amount > 100)
				{
					double scaled = ScaleLength(1, unit);
					unit = new Unit(scaled, unit.Type);
					return unit.ToString(CultureInfo.InvariantCulture);
				}
			}

			return originalValue;
		}

		/// <summary>
		/// Percentage scaling with a floor at minimum, so a shrink never goes below 1 unit; it is
		/// virtual so derived classes can replace the rule.
		/// </summary>
		protected virtual double ScaleLength(double minimum, Unit unit)
		{
			return Math.Max(minimum, unit.Value*amount/100);
		}

		private string AdjustColor(string originalValue)
		{
			Color color = ParseColor(originalValue);

			// Color.Empty marks a value that could not be parsed, and that value is returned as
			// given.
			if (!color.Equals(Color.Empty))
			{
				color = AdjustColor(color);
				return ToCssColor(color);
			}

			return originalValue;
		}

		private Color AdjustColor(Color color)
		{
			switch (type)
			{
				case AdjustmentType.Default:
					// Relative Default adjustments change contrast by the amount clamped to
					// -100..100; any other direction treats the amount as a swatch index.
					if (direction == AdjustmentDirection.Relative)
					{
						return color.Contrast(Constrain(amount, -100, 100));
					}

					if (direction != AdjustmentDirection.Relative)
					{
						return GetSwatchColor(color);
					}

					break;
				case AdjustmentType.Saturation:
					// Saturation, lightness and alpha add amount/100 to the current 0..1 value and
					// clamp it. For example, saturation 0.4 with amount 25 gives 0.65, and with
					// amount 80 gives 1.
					return color.SetSaturation(Constrain(color.GetSaturation() + (amount/100f), 0, 1));
				case AdjustmentType.Lightness:
					return color.SetLightness(Constrain(color.GetLightness() + (amount/100f), 0, 1));
				case AdjustmentType.Alpha:
					return color.SetOpacity(Constrain(color.GetOpacity() + (amount/100f), 0, 1));
				case AdjustmentType.Darken:
					// A negative amount swaps Darken and Lighten, using its magnitude capped at
					// 100.
					return amount >= 0 ? color.Darken(Constrain(amount, 0, 100)) : color.Lighten(Constrain(-amount, 0, 100));
				case AdjustmentType.Lighten:
					return amount >= 0 ? color.Lighten(Constrain(amount, 0, 100)) : color.Darken(Constrain(-amount, 0, 100));
			}

			return color;
		}

		private static float Constrain(float input, float min, float max)
		{
			return Math.Min(Math.Max(input, min), max);
		}

		private static Color ParseColor(string originalValue)
		{
			string value = RegexCommon.WhitespaceChars.Replace(originalValue, String.Empty);
			// The rgba prefix is tested first because every rgba value also starts with "rgb". The
			// ordinal test is case-sensitive, so an upper-case prefix falls through to
			// ParseHexColor.
			if (value.StartsWith("rgba", StringComparison.Ordinal))
			{
				return ParseRgbaColor(value);
			}

			if (value.StartsWith("rgb", StringComparison.Ordinal))
			{
				return ParseRgbColor(value);
			}

			return ParseHexColor(value);
		}

		private static Color ParseRgbaColor(string value)
		{
			Match match = RgbaPattern.Match(value);
			if (!match.Success)
			{
				return Color.Empty;
			}

			// Alpha is scaled to 0..255 and truncated, so 0.5 becomes 127.
			return Color.FromArgb((int) (ParseFloat(match, 4)*255), ParseInt(match, 1), ParseInt(match, 2), ParseInt(match, 3));
		}

		private static Color ParseRgbColor(string value)
		{
			Match match = RgbPattern.Match(value);
			if (!match.Success)
			{
				return Color.Empty;
			}

			return Color.FromArgb(ParseInt(match, 1), ParseInt(match, 2), ParseInt(match, 3));
		}

		private static int ParseInt(Match match, int groupIndex)
		{
			return Int32.Parse(match.Groups[groupIndex].Value, CultureInfo.InvariantCulture);
		}

		private static float ParseFloat(Match match, int groupIndex)
		{
			return Single.Parse(match.Groups[groupIndex].Value, CultureInfo.InvariantCulture);
		}

		private static Color ParseHexColor(string originalValue)
		{
			try
			{
				// Handles hex and named colors; any exception is logged and turned into
				// Color.Empty, so the caller keeps the original text.
				return ColorTranslator.FromHtml(originalValue);
			}
			catch (Exception e)
			{
				Log.Warning(e, "Couldn't adjust color component value of {ComponentValue}", originalValue);

				return Color.Empty;
			}
		}

		private static string ToCssColor(Color color)
		{
			// Non-opaque colors need rgba() because the hex output carries no alpha. Alpha keeps
			// at most two decimals, so A=128 prints as 0.5.
			if (color.A != 255)
			{
				return String.Format(CultureInfo.InvariantCulture, "rgba({0}, {1}, {2}, {3:0.##})", color.R, color.G, color.B, color.A/255f);
			}

			return ColorTranslator.ToHtml(color);
		}

		private Color GetSwatchColor(Color color)
		{
			int lightnessAdjustment = GetSwatchLightnessAdjustment(color);
			if (lightnessAdjustment >= 0)
			{
				// Positive steps lighten, a zero step keeps the color, and negative steps darken
				// by their magnitude.
				return lightnessAdjustment > 0 ? color.Lighten(lightnessAdjustment) : color;
			}
			return color.Darken(-lightnessAdjustment);
		}

		private int GetSwatchLightnessAdjustment(Color color)
		{
			// Indexes above 5 throw InvalidOperationException.
			if (amount > NumberOfSwatchColors - 1)
			{
				throw new InvalidOperationException("Invalid swatch index");
			}
			return GetSwatchLightnessAdjustments(color.GetLightness())[amount];
		}

		/// <summary>
		/// Tables by lightness band. Near-white and very light colors only darken. Mid tones
		/// lighten for steps 1 to 3 and darken for the last two. Dark colors and pure black
		/// (lightness 0) only lighten. Index 0 is 0 in every band.
		/// </summary>
		private static int[] GetSwatchLightnessAdjustments(float lightness)
		{
			if (lightness >= 0.99)
			{
				return new[] {0, -5, -15, -25, -35, -50};
			}
			if (lightness >= 0.9)
			{
				return new[] {0, -10, -25, -50, -75, -90};
			}
			if (lightness >= 0.2)
			{
				return new[] {0, 80, 60, 40, -25, -50};
			}
			if (lightness > 0f)
			{
				return new[] {0, 90, 75, 50, 25, 10};
			}
			return new[] {0, 50, 35, 25, 15, 5};
		}
	}
}
