/*
 * Turns a component value string into a ThemeComponentReference, caching results per exact string
 * in a concurrent dictionary. A string that doesn't match Helper.ThemeComponentReferenceRegex
 * yields an empty reference. A match yields the component name, its key from Helper.KeyDictionary,
 * and an optional Adjustment built from the sign, adjustment and adjustmentType groups.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Resources.Themes
{
	internal static class ThemeComponentReferenceProvider
	{
		private static readonly IDictionary<string, ThemeComponentReference> ThemeComponentReferenceCache =
			new ConcurrentDictionary<string, ThemeComponentReference>();

		internal static ThemeComponentReference Parse(string componentValue)
		{
			// Cached references are shared among callers; Adjustment keeps only readonly fields.
			return ThemeComponentReferenceCache.GetOrCreateNew(componentValue, () => Create(componentValue));
		}

		private static ThemeComponentReference Create(string componentValue)
		{
			Match referenceMatch = Helper.ThemeComponentReferenceRegex.Match(componentValue);

			if (!referenceMatch.Success)
			{
				return new ThemeComponentReference();
			}

			string componentName = referenceMatch.Groups["component"].Value;
			Enum componentKey = Helper.KeyDictionary.Get(componentName);
			Adjustment adjustment = GetAdjustment(referenceMatch);
			return new ThemeComponentReference(componentName, componentKey, adjustment);
		}

		private static Adjustment GetAdjustment(Match referenceMatch)
		{
			// Without a sign group the reference carries no adjustment (null).
			if (!referenceMatch.Groups["sign"].Success)
			{
				return null;
			}

			return new Adjustment(
				ParseAdjustmentValue(referenceMatch),
				ParseAdjustmentType(referenceMatch),
				ParseAdjustmentDirection(referenceMatch));
		}

		private static int ParseAdjustmentValue(Match referenceMatch)
		{
			int value = Int32.Parse(referenceMatch.Groups["adjustment"].Value, CultureInfo.InvariantCulture);
			// Example: sign "-" with adjustment "20" gives -20. Sign ":" with "3" gives 3, and
			// ParseAdjustmentDirection makes it Absolute, which a Default-type Adjustment reads as
			// swatch index 3.
			return referenceMatch.Groups["sign"].Value == "-" ? -value : value;
		}

		private static AdjustmentType ParseAdjustmentType(Match referenceMatch)
		{
			if (referenceMatch.Groups["adjustmentType"].Success)
			{
				// Upper-casing lets lower-case tokens such as "l" match the case-sensitive token
				// table.
				return AdjustmentTypeHelper.AdjustmentTypeFromToken(referenceMatch.Groups["adjustmentType"].Value.ToUpper(CultureInfo.InvariantCulture));
			}

			return AdjustmentType.Default;
		}

		private static AdjustmentDirection ParseAdjustmentDirection(Match referenceMatch)
		{
			return referenceMatch.Groups["sign"].Value == ":" ? AdjustmentDirection.Absolute : AdjustmentDirection.Relative;
		}
	}
}
