/*
 * Decides whether a weekly recurrence is due. It writes the week interval and chosen weekdays into
 * the appointment's recurrence settings, then asks the scheduler library whether the next
 * occurrence after the last publish time has been reached.
 */
using System;
using DevExpress.XtraScheduler;
using NodaTime;

namespace GarmeFen.Resources.Events
{
	[Serializable]
	public class WeeklyRecurrenceEvent : RecurrenceEvent
	{
		public int EveryNWeeks { get; set; }
		public Weekdays RecurrenceDays { get; set; }

		public WeeklyRecurrenceEvent() { }

		/// <summary>
		/// For example, 2 with Monday and Friday describes Monday and Friday of every second week.
		/// </summary>
		public WeeklyRecurrenceEvent(int everyNWeeks, Weekdays recurrenceDays)
		{
			EveryNWeeks = everyNWeeks;
			RecurrenceDays = recurrenceDays;
		}

		public override bool CheckShouldFire(LocalDateTime now, Appointment appointment, LocalDateTime lastPublished)
		{
			appointment.RecurrenceInfo.Type = DevExpress.XtraScheduler.RecurrenceType.Weekly;
			appointment.RecurrenceInfo.Periodicity = EveryNWeeks;
			// Weekdays is converted by its numeric flag value, so combined days carry over bit for
			// bit.
			appointment.RecurrenceInfo.WeekDays = RecurrenceDays.ToDevExWeekDays();

			var nextOccurrenceDate = OccurrenceCalculator
				.CreateInstance(appointment.RecurrenceInfo)
				.FindNextOccurrenceTimeAfter(lastPublished.ToDateTimeUnspecified(), appointment);
			return LocalDateTime.FromDateTime(nextOccurrenceDate) <= now;
		}

		public override RecurrenceType RecurrenceType => RecurrenceType.Weekly;
	}
}
