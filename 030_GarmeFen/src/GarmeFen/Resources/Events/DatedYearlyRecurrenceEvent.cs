/*
 * Decides whether a yearly recurrence on a fixed day of a fixed month is due. It writes the
 * pattern into the appointment's recurrence settings, then asks the scheduler library for the
 * first occurrence after the last publish time.
 */
using System;
using DevExpress.XtraScheduler;
using NodaTime;

namespace GarmeFen.Resources.Events
{
	[Serializable]
	public class DatedYearlyRecurrenceEvent : RecurrenceEvent
	{
		public int Day { get; set; }

		public int Month { get; set; }

		public DatedYearlyRecurrenceEvent() { }

		public DatedYearlyRecurrenceEvent(int day, int month)
		{
			Day = day;
			Month = month;
		}

		public override bool CheckShouldFire(LocalDateTime now, Appointment appointment, LocalDateTime lastPublished)
		{
			// This overwrites the caller's appointment in place, so the yearly pattern stays on it
			// after the call. Setting WeekOfMonth to None selects day-number mode, so DayNumber is
			// used instead of a weekday pattern.
			appointment.RecurrenceInfo.Type = DevExpress.XtraScheduler.RecurrenceType.Yearly;
			appointment.RecurrenceInfo.WeekOfMonth = DevExpress.XtraScheduler.WeekOfMonth.None;
			appointment.RecurrenceInfo.DayNumber = Day;
			appointment.RecurrenceInfo.Month = Month;

			var nextOccurrenceDate = OccurrenceCalculator
				.CreateInstance(appointment.RecurrenceInfo)
				.FindNextOccurrenceTimeAfter(lastPublished.ToDateTimeUnspecified(), appointment);
			// It fires once that occurrence is at or before now. For example, with Day 15 and
			// Month 3, nothing fires until 15 March is reached.
			return LocalDateTime.FromDateTime(nextOccurrenceDate) <= now;
		}

		public override RecurrenceType RecurrenceType => RecurrenceType.DatedYearly;
	}
}
