/*
 * Defines the abstract recurrence pattern along with helpers that convert enums between local
 * types and the scheduler library's types. The XmlInclude attributes let XmlSerializer read and
 * write any of the six listed subclasses through a RecurrenceEvent reference.
 */
using System;
using DevExpress.XtraScheduler;
using NodaTime;
using System.Xml.Serialization;

namespace GarmeFen.Resources.Events
{
	[Serializable]
	[XmlInclude(typeof(DailyRecurrenceEvent))]
	[XmlInclude(typeof(WeeklyRecurrenceEvent))]
	[XmlInclude(typeof(WeeklyMonthlyRecurrenceEvent))]
	[XmlInclude(typeof(NDayNMonthlyRecurrenceEvent))]
	[XmlInclude(typeof(DatedYearlyRecurrenceEvent))]
	[XmlInclude(typeof(WeeklyYearlyRecurrenceEvent))]
	public  abstract class RecurrenceEvent
	{
		/// <summary>
		/// Implementations write their pattern into the appointment's RecurrenceInfo, which
		/// modifies it. They return true when the first occurrence after lastPublished is at or
		/// before now.
		/// </summary>
		public abstract bool CheckShouldFire(LocalDateTime now, Appointment appointment, LocalDateTime lastPublished);

		/// <summary>
		/// Each subclass returns its own fixed value, which names which pattern the instance holds.
		/// </summary>
		public abstract RecurrenceType RecurrenceType { get; }
	}

	public static class RecurrenceExtensionMethods{

		/// <summary>
		/// Each conversion casts the enum's underlying integer, as returned by GetHashCode, and
		/// does not map by name. Paired enums must therefore keep identical numeric values, flag
		/// bits included; otherwise a value silently turns into a different member.
		/// </summary>
		public static Weekdays ToPelvazoWeekdays(this WeekDays weekdays)
		{
			return (Weekdays) weekdays.GetHashCode();
		}

		public static WeekDays ToDevExWeekDays(this Weekdays weekdays)
		{
			return (WeekDays) weekdays.GetHashCode();
		}

		public static WeekOfMonth ToPelvazoWeekOfMonth(this DevExpress.XtraScheduler.WeekOfMonth weekOfMonth)
		{
			return (WeekOfMonth) weekOfMonth.GetHashCode();
		}

		public static DevExpress.XtraScheduler.WeekOfMonth ToDevExWeekOfMonth(this WeekOfMonth weekOfMonth)
		{
			return (DevExpress.XtraScheduler.WeekOfMonth) weekOfMonth.GetHashCode();
		}

		public static RecurrenceRange ToPelvazoRecurrenceRange(this DevExpress.XtraScheduler.RecurrenceRange recurrenceRange)
		{
			return (RecurrenceRange) recurrenceRange.GetHashCode();
		}

		public static DevExpress.XtraScheduler.RecurrenceRange ToDevExRecurrenceRange(this RecurrenceRange recurrenceRange)
		{
			return (DevExpress.XtraScheduler.RecurrenceRange) recurrenceRange.GetHashCode();
		}

	}
}
