/*
 * Decides whether a monthly recurrence on a weekday pattern is due. It writes the month interval,
 * week of month and weekdays into the appointment's recurrence settings, then compares the next
 * occurrence after the last publish time with now.
 */
using System;
using DevExpress.XtraScheduler;
using NodaTime;

namespace GarmeFen.Resources.Events
{
	[Serializable]
	public class WeeklyMonthlyRecurrenceEvent : RecurrenceEvent
	{
		public Weekdays Weekdays { get; set; }
		public WeekOfMonth WeekOfMonth { get; set; }
		public int MonthPeriodicity { get; set; }

		public WeeklyMonthlyRecurrenceEvent() { }

		/// <summary>
		/// For example, Monday, First and 3 describe the first Monday of every third month.
		/// </summary>
		public WeeklyMonthlyRecurrenceEvent(Weekdays weekdays, WeekOfMonth weekOfMonth, int monthPeriodicity)
		{
			this.Weekdays = weekdays;
			this.WeekOfMonth = weekOfMonth;
			MonthPeriodicity = monthPeriodicity;
		}

		public override bool CheckShouldFire(LocalDateTime now, Appointment appointment, LocalDateTime lastPublished)
		{
			appointment.RecurrenceInfo.Type = DevExpress.XtraScheduler.RecurrenceType.Monthly;
			appointment.RecurrenceInfo.Periodicity = MonthPeriodicity;
			// The local WeekOfMonth and Weekdays values become library values by numeric cast, so
			// both enum pairs must line up number for number.
			appointment.RecurrenceInfo.WeekOfMonth = this.WeekOfMonth.ToDevExWeekOfMonth();
			appointment.RecurrenceInfo.WeekDays = this.Weekdays.ToDevExWeekDays();

			var nextOccurrenceDate = OccurrenceCalculator
				.CreateInstance(appointment.RecurrenceInfo)
				.FindNextOccurrenceTimeAfter(lastPublished.ToDateTimeUnspecified(), appointment);
			// The check fires once the next occurrence is at or before now.
			return LocalDateTime.FromDateTime(nextOccurrenceDate) <= now;
		}

		public override RecurrenceType RecurrenceType => RecurrenceType.WeeklyMonthly;
	}
}
