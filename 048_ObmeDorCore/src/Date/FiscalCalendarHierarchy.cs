/*
 * Describes a fiscal calendar hierarchy whose year starts on a given day and month. WeekPattern
 * picks the date formatter, and the caption formatter wraps that formatter with the
 * YearNamingConvention. Both formatter properties build a new object on each read.
 */
using System;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date {
	public class FiscalCalendarHierarchy : CalendarHierarchy {
		/// <summary>
		/// Takes the start day before the start month, while the formatters take month before day.
		/// The default week pattern is W454.
		/// </summary>
		public FiscalCalendarHierarchy(Guid id, string calendarName, TimePeriods timePeriods,
			int calendarStartDay, int calendarStartMonth,
			YearNamingConvention yearNamingConvention = YearNamingConvention.StartYearSlashEndYear,
			DayOfWeek firstDayOfWeek = DayOfWeek.Sunday, 
			WeekPattern weekPattern = WeekPattern.W454) :
			base(id, calendarName, timePeriods, firstDayOfWeek) {
			CalendarStartDay = calendarStartDay;
			CalendarStartMonth = calendarStartMonth;
			WeekPattern = weekPattern;
			YearNamingConvention = yearNamingConvention;
		}

		public int CalendarStartDay { get; set; }
		public int CalendarStartMonth { get; set; }
		public WeekPattern WeekPattern { get; set; }
		public YearNamingConvention YearNamingConvention { get; set; }

		protected override ObmeDor.Core.Date.DateFormatters.IConventionalDateFormatter GetDateFormatter {
			get {
				// W445 and WholeWeeks52 share the same 445 formatter. A value with no case here
				// throws InvalidOperationException when the property is read, not at construction.
				switch (WeekPattern) {
					case WeekPattern.W445:
					case WeekPattern.WholeWeeks52:
						return new ObmeDor.Core.Date.DateFormatters.Fiscal445DateFormatter(CalendarStartMonth, CalendarStartDay, FirstDayOfWeek);
					case WeekPattern.W454:
						return new ObmeDor.Core.Date.DateFormatters.Fiscal454DateFormatter(CalendarStartMonth, CalendarStartDay, FirstDayOfWeek);
					case WeekPattern.W544:
						return new ObmeDor.Core.Date.DateFormatters.Fiscal544DateFormatter(CalendarStartMonth, CalendarStartDay, FirstDayOfWeek);
					case WeekPattern.WholeMonths13:
						return new ObmeDor.Core.Date.DateFormatters.Fiscal13MonthDateFormatter(CalendarStartMonth, CalendarStartDay, FirstDayOfWeek);
					case WeekPattern.CalendarWeeks:
						return new ObmeDor.Core.Date.DateFormatters.OffsetCalendarDateFormatter(CalendarStartMonth, CalendarStartDay, FirstDayOfWeek);
					default:
						throw new InvalidOperationException("Unknown week pattern");
				}
			}
		}

		protected override ObmeDor.Core.Date.Captions.Formatters.IConventionalDateCaptionFormatter DateCaptionFormatter {
			get {
				return new ObmeDor.Core.Date.Captions.Formatters.ConventionalDateCaptionFormatter(GetDateFormatter, YearNamingConvention);
			}
		}

		public override CalendarType Type => CalendarType.Fiscal;

		/// <summary>
		/// Double dispatch: calls the visitor overload for FiscalCalendarHierarchy and returns its
		/// result.
		/// </summary>
		public override T Accept<T>(ICalendarHierarchyVisitor<T> visitor) {
			return visitor.Visit(this);
		}
	}
}
