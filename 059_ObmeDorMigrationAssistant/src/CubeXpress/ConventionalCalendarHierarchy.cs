/*
 * Adds year naming, first weekday, time-period flags and a default-week marker to the calendar
 * base for the regular and fiscal kinds, all kept for XML serialization.
 */
using System;
using System.Xml.Serialization;
using ObmeDor.Core.Date;

namespace ObmeDor.MigrationAssistant.CubeXpress
{
	[XmlInclude(typeof(RegularCalendarHierarchy))]
	[XmlInclude(typeof(FiscalCalendarHierarchy))]
	public abstract class ConventionalCalendarHierarchy : CalendarHierarchy
	{
		protected ConventionalCalendarHierarchy()
		{
		}

		protected ConventionalCalendarHierarchy(
			string calendarName,
			TimePeriodFlag timePeriods,
			YearNamingConvention yearNamingConvention,
			DayOfWeek firstDayOfWeek)
			: base(calendarName)
		{
			YearNamingConvention = yearNamingConvention;
			FirstDayOfWeek = firstDayOfWeek;
			TimePeriods = timePeriods;
		}

		[XmlAttribute]
		public YearNamingConvention YearNamingConvention { get; set; }

		[XmlAttribute]
		public DayOfWeek FirstDayOfWeek { get; set; }

		/// <summary>
		/// Has no XmlAttribute, so XmlSerializer writes it as a child element rather than an
		/// attribute.
		/// </summary>
		public TimePeriodFlag TimePeriods { get; set; }

		[XmlAttribute]
		public bool IsDefaultWeekHierarchy { get; set; }
	}
}
