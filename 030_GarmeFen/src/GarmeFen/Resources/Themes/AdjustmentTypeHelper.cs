/*
 * Maps adjustment types to single-letter tokens and back, with Lighten using "B". Default maps to
 * an empty token, and any unknown token maps back to Default. The lookup is case-sensitive, so a
 * lower-case token also yields Default unless callers upper-case it first.
 */
namespace GarmeFen.Resources.Themes
{
	public static class AdjustmentTypeHelper
	{
		public static string AdjustmentTypeToken(this AdjustmentType adjustmentType)
		{
			switch (adjustmentType)
			{
				case AdjustmentType.Alpha:
					return "A";
				case AdjustmentType.Lightness:
					return "L";
				case AdjustmentType.Saturation:
					return "S";
				case AdjustmentType.Darken:
					return "D";
				case AdjustmentType.Lighten:
					return "B";
				default:
					return string.Empty;
			}
		}

		public static AdjustmentType AdjustmentTypeFromToken(string token)
		{
			switch (token)
			{
				case "S":
					return AdjustmentType.Saturation;
				case "L":
					return AdjustmentType.Lightness;
				case "A":
					return AdjustmentType.Alpha;
				case "D":
					return AdjustmentType.Darken;
				case "B":
					return AdjustmentType.Lighten;
				default:
					return AdjustmentType.Default;
			}
		}
	}
}
