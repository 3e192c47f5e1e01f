/*
 * Decides whether a yearly recurrence on a weekday pattern in one month is due. It writes the
 * weekdays, week of month and month into the appointment's recurrence settings, then compares the
 * next occurrence after the last publish time with now.
 */
using System;
using DevExpress.XtraScheduler;
using NodaTime;

namespace GarmeFen.Resources.Events
{
	[Serializable]
	public class WeeklyYearlyRecurrenceEvent : RecurrenceEvent
	{
		public Weekdays Weekdays { get; set; }
		public WeekOfMonth WeekOfMonth { get; set; }
		public int Month { get; set; }

		public WeeklyYearlyRecurrenceEvent() { }

		/// <summary>
		/// For example, Friday, Last and 11 describe the last Friday of November each year.
		/// </summary>
		public WeeklyYearlyRecurrenceEvent(Weekdays weekdays, WeekOfMonth weekOfMonth, int month)
		{
			this.Weekdays = weekdays;
			this.WeekOfMonth = weekOfMonth;
			this.Month = month;
		}

		public override bool CheckShouldFire(LocalDateTime now, Appointment appointment, LocalDateTime lastPublished)
		{
			appointment.RecurrenceInfo.Type = DevExpress.XtraScheduler.RecurrenceType.Yearly;
			appointment.RecurrenceInfo.WeekDays = this.Weekdays.ToDevExWeekDays();
			// Both enums are converted by numeric cast, so the local and library values must match
			// exactly.
			appointment.RecurrenceInfo.WeekOfMonth = this.WeekOfMonth.ToDevExWeekOfMonth();
			appointment.RecurrenceInfo.Month = this.Month;

			var nextOccurrenceDate = OccurrenceCalculator
				.CreateInstance(appointment.RecurrenceInfo)
				.FindNextOccurrenceTimeAfter(lastPublished.ToDateTimeUnspecified(), appointment);
			// The check fires when that occurrence is at or before now.
			return LocalDateTime.FromDateTime(nextOccurrenceDate) <= now;
		}

		public override RecurrenceType RecurrenceType => RecurrenceType.WeeklyYearly;
	}
}
