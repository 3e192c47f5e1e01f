/*
 * Describes a regular calendar hierarchy. Its dates are formatted by a pure calendar formatter
 * that uses the first day of the week, and its captions always use StartYear naming.
 */
using System;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date {
	public class RegularCalendarHierarchy : CalendarHierarchy {
		public RegularCalendarHierarchy(Guid id, string calendarName, TimePeriods timePeriods, DayOfWeek firstDayOfWeek = DayOfWeek.Sunday) : base(id, calendarName, timePeriods, firstDayOfWeek) {
		}

		protected override ObmeDor.Core.Date.DateFormatters.IConventionalDateFormatter GetDateFormatter {
			get { return new ObmeDor.Core.Date.DateFormatters.PureCalendarDateFormatter(FirstDayOfWeek); }
		}

		protected override ObmeDor.Core.Date.Captions.Formatters.IConventionalDateCaptionFormatter DateCaptionFormatter {
			get {
				return new ObmeDor.Core.Date.Captions.Formatters.ConventionalDateCaptionFormatter(GetDateFormatter, YearNamingConvention.StartYear);
			}
		}

		public override CalendarType Type => CalendarType.Regular;

		/// <summary>
		/// Double dispatch: calls the visitor overload for RegularCalendarHierarchy.
		/// </summary>
		public override T Accept<T>(ICalendarHierarchyVisitor<T> visitor) {
			return visitor.Visit(this);
		}
	}
}
