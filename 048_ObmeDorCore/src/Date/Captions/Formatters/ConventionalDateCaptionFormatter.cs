/*
 * Turns a date into localized caption strings for year, semester, quarter, month and week. It
 * combines numbers from the injected date formatter with years and month names formatted in the
 * culture and with localized short labels. Every year caption goes through the naming convention
 * fixed at construction, so a period can show its end year, its start year or a "start/end" pair.
 * Semester, quarter and week captions with a year are the period caption, a space and the year
 * caption. Month captions take a different year path when the formatter names its months.
 */
using System;
using System.Globalization;
using ObmeDor.Core.Date.DateFormatters;

namespace ObmeDor.Core.Date.Captions.Formatters
{
	public class ConventionalDateCaptionFormatter : IConventionalDateCaptionFormatter
	{
		private IConventionalDateFormatter _dateFormatter;
		private YearNamingConvention _yearNamingConvention;

		public ConventionalDateCaptionFormatter(IConventionalDateFormatter dateFormatter, YearNamingConvention yearNamingConvention)
		{
			_dateFormatter = dateFormatter;
			_yearNamingConvention = yearNamingConvention;
		}

		public string GetYear(NodaTime.LocalDate date, CultureInfo culture)
		{
			return FormatYearByNamingConvention(_dateFormatter.GetYear(date), culture);
		}

		/// <summary>
		/// The int from the date formatter is taken as the year the period ends in, and the start
		/// year is derived from it. An enum value outside the three handled cases throws
		/// InvalidOperationException.
		/// </summary>
		private string FormatYearByNamingConvention(int endYear, CultureInfo culture)
		{
			switch (_yearNamingConvention)
			{
				case YearNamingConvention.EndYear:
					return GetFormattedYear(endYear, culture);
				case YearNamingConvention.StartYear:
					return GetFormattedYear(GetStartYear(endYear), culture);
				case YearNamingConvention.StartYearSlashEndYear:
					return GetFormattedStartSlashEndYear(endYear, culture);
				default:
					throw new InvalidOperationException("YearNamingConvention not recognized");
			}
		}

		private string GetFormattedStartSlashEndYear(int endYear, CultureInfo culture)
		{
			// When the start and end years coincide, the slash form collapses to one four-digit
			// year. Otherwise end year 2024 gives "2023/24" in a Gregorian culture, because "yy"
			// shortens the end year to two digits.
			if (_dateFormatter.StartYearEqualsEndYear) return GetFormattedYear(endYear, culture);
			return GetFormattedYear(GetStartYear(endYear), culture) + "/" + GetFormattedYear(endYear, culture, "yy");
		}

		private static string GetFormattedYear(int year, CultureInfo culture, string format = "yyyy")
		{
			// Going through a DateTime applies the culture's calendar and digits to the year.
			// DateTime throws for years outside 1 to 9999.
			var d = new DateTime(year, 1, 1);
			return d.ToString(format, culture);
		}

		private string GetNamedMonth(NodaTime.LocalDate date, CultureInfo culture, string format)
		{
			int off = _dateFormatter.StartMonth - 1;
			// Shifts the period's month position back to a calendar month. With StartMonth 7,
			// month-of-year 1 gives ((0 + 6) % 12) + 1 = 7, which is July. Month-of-year 7 wraps
			// to 1, January.
			int pos = ((_dateFormatter.GetMonthOfYear(date) - 1 + off) % 12) + 1;
			var d = new DateTime(2012, pos, 1);
			return culture.TextInfo.ToTitleCase(d.ToString(format, culture));
		}

		private string GetNumberedMonth(NodaTime.LocalDate date, CultureInfo culture, string resourceEntry)
		{
			return LocalizedStringCache.GetLocalizedString(resourceEntry, culture) + " " + _dateFormatter.GetMonthOfYear(date).ToString(CultureInfo.InvariantCulture);
		}

		private int GetStartYear(int endYear)
		{
			// The start year is one less than the end year unless the formatter reports that the
			// two are equal.
			int off = _dateFormatter.StartYearEqualsEndYear ? 0 : 1;
			return endYear - off;
		}

		public string GetSemesterOfYear(NodaTime.LocalDate date, CultureInfo culture)
		{
			return LocalizedStringCache.GetLocalizedString("Title_Semester_Short", culture) + _dateFormatter.GetSemesterOfYear(date).ToString(CultureInfo.InvariantCulture);
		}

		public string GetQuarterOfYear(NodaTime.LocalDate date, CultureInfo culture)
		{
			return LocalizedStringCache.GetLocalizedString("Title_Quarter_Short", culture) + _dateFormatter.GetQuarterOfYear(date).ToString(CultureInfo.InvariantCulture);
		}

		public string GetMonthOfYear(NodaTime.LocalDate date, CultureInfo culture)
		{
			return culture.TextInfo.ToTitleCase(_dateFormatter.NamedMonths ? GetNamedMonth(date, culture, "MMM") : GetNumberedMonth(date, culture, "Title_Month_Short"));
		}

		public string GetSemester(NodaTime.LocalDate date, CultureInfo culture)
		{
			return GetSemesterOfYear(date, culture) + " " + GetYear(date, culture);
		}

		public string GetWeekOfYear(NodaTime.LocalDate date, CultureInfo culture)
		{
			return LocalizedStringCache.GetLocalizedString("Title_Week_Short", culture) + " " + _dateFormatter.GetWeekOfYear(date).ToString(CultureInfo.InvariantCulture);
		}

		public string GetQuarter(NodaTime.LocalDate date, CultureInfo culture)
		{
			return GetQuarterOfYear(date, culture) + " " + GetYear(date, culture);
		}

		public string GetMonth(NodaTime.LocalDate date, CultureInfo culture)
		{
			return GetMonthOfYear(date, culture) + " " + GetYearForMonth(date, culture);
		}

		public string GetWeek(NodaTime.LocalDate date, CultureInfo culture)
		{
			return GetWeekOfYear(date, culture) + " " + GetYear(date, culture);
		}

		private string GetYearForMonth(NodaTime.LocalDate date, CultureInfo culture)
		{
			// Named months show the calendar year in which the month starts. Numbered months reuse
			// the year naming convention.
			return _dateFormatter.NamedMonths ? GetYearForNamedMonth(date, culture) : GetYear(date, culture);
		}

		private string GetYearForNamedMonth(NodaTime.LocalDate date, CultureInfo culture)
		{
			return new DateTime(_dateFormatter.GetCalendarYearForStartDateOfMonth(date), 1, 1).ToString("yyyy", culture);
		}
	}
}
