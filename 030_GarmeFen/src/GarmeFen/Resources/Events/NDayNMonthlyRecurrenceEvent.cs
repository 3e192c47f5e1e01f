/*
 * Decides whether a monthly recurrence on a numbered day is due. It writes the pattern into the
 * appointment's recurrence settings and compares the next occurrence after the last publish time
 * with now.
 */
using System;
using DevExpress.XtraScheduler;
using NodaTime;

namespace GarmeFen.Resources.Events
{
	[Serializable]
	public class NDayNMonthlyRecurrenceEvent : RecurrenceEvent
	{
		public int DayNumber { get; set; }

		public int MonthPeriodicity { get; set; }

		public NDayNMonthlyRecurrenceEvent() { }

		public NDayNMonthlyRecurrenceEvent(int dayNumber, int monthPeriodicity)
		{
			DayNumber = dayNumber;
			MonthPeriodicity = monthPeriodicity;
		}

		public override bool CheckShouldFire(LocalDateTime now, Appointment appointment, LocalDateTime lastPublished)
		{
			appointment.RecurrenceInfo.Type = DevExpress.XtraScheduler.RecurrenceType.Monthly;
			// For example, DayNumber 10 with MonthPeriodicity 2 gives day 10 of every second
			// month.
			appointment.RecurrenceInfo.Periodicity = MonthPeriodicity;
			appointment.RecurrenceInfo.DayNumber = DayNumber;
			// None selects day-number mode, so a weekday pattern left on the reused appointment
			// does not take over.
			appointment.RecurrenceInfo.WeekOfMonth = DevExpress.XtraScheduler.WeekOfMonth.None;

			var nextOccurrenceDate = OccurrenceCalculator
				.CreateInstance(appointment.RecurrenceInfo)
				.FindNextOccurrenceTimeAfter(lastPublished.ToDateTimeUnspecified(), appointment);
			// The check fires when that occurrence is at or before now, which includes an exact
			// match.
			return LocalDateTime.FromDateTime(nextOccurrenceDate) <= now;
		}

		public override RecurrenceType RecurrenceType => RecurrenceType.NDayNMonthly;
	}
}
