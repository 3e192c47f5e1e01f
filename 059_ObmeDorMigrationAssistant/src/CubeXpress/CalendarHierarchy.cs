/*
 * Abstract base of the calendar hierarchy types; the XmlInclude attributes let XmlSerializer
 * handle all three subclasses through this base type.
 */
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress
{
	[XmlInclude(typeof(RegularCalendarHierarchy))]
	[XmlInclude(typeof(FiscalCalendarHierarchy))]
	[XmlInclude(typeof(SourcePeriodCalendarHierarchy))]
	public abstract class CalendarHierarchy
	{
		protected CalendarHierarchy()
		{
		}

		protected CalendarHierarchy(string calendarName)
		{
			CalendarName = calendarName;
		}

		[XmlAttribute]
		public string CalendarName { get; set; }
	}
}
