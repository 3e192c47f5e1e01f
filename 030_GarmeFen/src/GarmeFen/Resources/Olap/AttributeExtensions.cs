/*
 * Classifies Analysis Services attribute types as time attributes and maps them onto the simpler
 * TimeAttributeType enum. IsTimeAttributeType is a lookup in a fixed set that mixes values given
 * by number with named Fiscal, Iso8601, Manufacturing and Reporting members. ToTimeAttributeType
 * works on the enum's name: it strips one of those four calendar prefixes and parses what is left
 * as a TimeAttributeType. The two methods are independent, so a caller that needs only time
 * attributes converted should check IsTimeAttributeType first.
 */
using System.Collections.Generic;
using Microsoft.AnalysisServices;
using Pelvazo.CubeModel;
using Pelvazo.Olap;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;

namespace GarmeFen.Resources.Olap
{
	// ReSharper disable once InconsistentNaming
	public static class AttributeExtensions
	{
		/// <summary>
		/// Converts by name, not by numeric value, so the calendar variants of a period collapse to
		/// one TimeAttributeType.
		/// </summary>
		public static TimeAttributeType ToTimeAttributeType(this AttributeType attributeType)
		{
			// Example: FiscalMonths becomes "Months" and ReportingWeekOfYear becomes "WeekOfYear"
			// before parsing. A name with none of the prefixes is parsed unchanged, and what comes
			// back for a name with no matching member is decided by EnumTypeHelper.
			return EnumTypeHelper.ToEnumOrDefault<TimeAttributeType>(removeDateAttributeTypePrefixes.Replace(attributeType.ToString(), string.Empty));
		}

		// See https://msdn.microsoft.com/en-us/library/microsoft.analysisservices.attributetype.aspx for discussion.
		static readonly HashSet<AttributeType> _timeAttributeTypes = new HashSet<AttributeType>
		{
			(AttributeType)34,
			(AttributeType)47,
			(AttributeType)40,
			(AttributeType)41,
			(AttributeType)42,
			(AttributeType)44,
			(AttributeType)45,
			(AttributeType)46,
			(AttributeType)91,
			(AttributeType)92,
			(AttributeType)133,
			(AttributeType)134,
			(AttributeType)135,
			(AttributeType)136,
			(AttributeType)137,
			(AttributeType)174,
			(AttributeType)175,
			(AttributeType)176,
			(AttributeType)224,
			(AttributeType)225,
			(AttributeType)234,
			(AttributeType)233,
			(AttributeType)236,
			(AttributeType)93,
			(AttributeType)132,
			(AttributeType)214,

			AttributeType.FiscalDate,
			AttributeType.FiscalDayOfHalfYear,
			AttributeType.FiscalDayOfMonth,
			AttributeType.FiscalDayOfQuarter,
			AttributeType.FiscalDayOfTrimester,
			AttributeType.FiscalDayOfWeek,
			AttributeType.FiscalDayOfYear,
			AttributeType.FiscalHalfYears,
			AttributeType.FiscalHalfYearOfYear,
			AttributeType.FiscalMonths,
			AttributeType.FiscalMonthOfHalfYear,
			AttributeType.FiscalMonthOfQuarter,
			AttributeType.FiscalMonthOfTrimester,
			AttributeType.FiscalMonthOfYear,
			AttributeType.FiscalQuarters,
			AttributeType.FiscalQuarterOfHalfYear,
			AttributeType.FiscalQuarterOfYear,
			AttributeType.FiscalTrimesters,
			AttributeType.FiscalTrimesterOfYear,
			AttributeType.FiscalWeeks,
			AttributeType.FiscalWeekOfHalfYear,
			AttributeType.FiscalWeekOfMonth,
			AttributeType.FiscalWeekOfQuarter,
			AttributeType.FiscalWeekOfTrimester,
			AttributeType.FiscalWeekOfYear,
			AttributeType.FiscalYears,

			AttributeType.Iso8601Date,
			AttributeType.Iso8601DayOfWeek,
			AttributeType.Iso8601DayOfYear,
			AttributeType.Iso8601WeekOfYear,
			AttributeType.Iso8601Weeks,
			AttributeType.Iso8601Years,

			AttributeType.ManufacturingDate,
			AttributeType.ManufacturingDayOfHalfYear,
			AttributeType.ManufacturingDayOfMonth,
			AttributeType.ManufacturingDayOfQuarter,
			AttributeType.ManufacturingDayOfWeek,
			AttributeType.ManufacturingDayOfYear,
			AttributeType.ManufacturingHalfYears,
			AttributeType.ManufacturingHalfYearOfYear,
			AttributeType.ManufacturingMonths,
			AttributeType.ManufacturingMonthOfHalfYear,
			AttributeType.ManufacturingMonthOfQuarter,
			AttributeType.ManufacturingMonthOfYear,
			AttributeType.ManufacturingQuarters,
			AttributeType.ManufacturingQuarterOfHalfYear,
			AttributeType.ManufacturingQuarterOfYear,
			AttributeType.ManufacturingWeeks,
			AttributeType.ManufacturingWeekOfHalfYear,
			AttributeType.ManufacturingWeekOfMonth,
			AttributeType.ManufacturingWeekOfQuarter,
			AttributeType.ManufacturingWeekOfYear,
			AttributeType.ManufacturingYears,

			AttributeType.ReportingDate,
			AttributeType.ReportingDayOfHalfYear,
			AttributeType.ReportingDayOfMonth,
			AttributeType.ReportingDayOfQuarter,
			AttributeType.ReportingDayOfTrimester,
			AttributeType.ReportingDayOfWeek,
			AttributeType.ReportingDayOfYear,
			AttributeType.ReportingHalfYears,
			AttributeType.ReportingHalfYearOfYear,
			AttributeType.ReportingMonths,
			AttributeType.ReportingMonthOfHalfYear,
			AttributeType.ReportingMonthOfQuarter,
			AttributeType.ReportingMonthOfTrimester,
			AttributeType.ReportingMonthOfYear,
			AttributeType.ReportingQuarters,
			AttributeType.ReportingQuarterOfHalfYear,
			AttributeType.ReportingQuarterOfYear,
			AttributeType.ReportingTrimesters,
			AttributeType.ReportingTrimesterOfYear,
			AttributeType.ReportingWeeks,
			AttributeType.ReportingWeekOfHalfYear,
			AttributeType.ReportingWeekOfMonth,
			AttributeType.ReportingWeekOfQuarter,
			AttributeType.ReportingWeekOfTrimester,
			AttributeType.ReportingWeekOfYear,
			AttributeType.ReportingYears,
		};
		/// <summary>
		/// Anchored with ^ and applied once by Replace, so only a prefix at the very start is
		/// removed and text later in the name is left alone.
		/// </summary>
		static readonly System.Text.RegularExpressions.Regex removeDateAttributeTypePrefixes = new System.Text.RegularExpressions.Regex("^(Fiscal|Iso8601|Manufacturing|Reporting)", System.Text.RegularExpressions.RegexOptions.Compiled);

		/// <summary>
		/// A plain HashSet lookup. Values outside the set, including any AttributeType added later,
		/// report false until they are listed in _timeAttributeTypes.
		/// </summary>
		public static bool IsTimeAttributeType(this AttributeType attributeType)
		{
			return _timeAttributeTypes.Contains(attributeType);
		}
	}
}
