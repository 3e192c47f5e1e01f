/*
 * Decides whether a job runs now, given its last run. When Start equals End it fires once Interval
 * minutes have passed since the last run; otherwise it fires only inside the Start–End window, and
 * only when now falls in a later Interval-minute slot, counted from the window start, than the
 * last run.
 */
using NodaTime;
using System;

namespace ObmeDor.Core.DomainModel {
    public class IntervalSchedule : IProcessSchedule {
		public int Interval { get; set; }
		public LocalTime Start { get; set; }
		public LocalTime End { get; set; }
		public DateTimeZone TimeZone { get; set; }

		/// <summary>
		/// Lost constructor, as the factory and the converters call it.
		/// </summary>
		public IntervalSchedule(int interval, LocalTime start, LocalTime end, DateTimeZone timeZone) {
			Interval = interval;
			Start = start;
			End = end;
			TimeZone = timeZone;
		}
		
		public bool ShouldFire(Instant lastTriggered, Instant now) {
			var nowInScheduledTimeZone = now.InZone(TimeZone).LocalDateTime;
			var (startDateTime, endDateTime) = OrderStartAndEndDateTime(nowInScheduledTimeZone);

			if (IsContinuousInterval()) {
				return ShouldFireForContinuousInterval(lastTriggered, now);
			}

			bool IsWithinInterval() {
				return nowInScheduledTimeZone >= startDateTime && nowInScheduledTimeZone <= endDateTime;
			}

			int IntervalsSinceStart(Instant currentTime) {
				var sinceStart = currentTime - startDateTime.InZoneLeniently(TimeZone).ToInstant();
				// With Interval 30, 45 minutes since start gives slot 1; a last run before the
				// window start gives a negative slot.
				return (int)Math.Floor((decimal)sinceStart.TotalMinutes / (decimal)Interval);
			}

			return IsWithinInterval() && IntervalsSinceStart(now) > IntervalsSinceStart(lastTriggered);
		}
		
		private (LocalDateTime startTime, LocalDateTime endTime) OrderStartAndEndDateTime(LocalDateTime nowInScheduledTimeZone) {
			var date = nowInScheduledTimeZone.Date;			

			if (StartAndEndOnSameDay) { return (date + Start, date + End); }
			// For 22:00–06:00 at 03:00, the window is yesterday 22:00 to today 06:00; at 23:00 it
			// is today 22:00 to tomorrow 06:00.
			if (!OnFirstDay(nowInScheduledTimeZone)) { return (date - Period.FromDays(1) + Start, date + End); }

			return (date + Start, date + Period.FromDays(1) + End);
		}

		private bool ShouldFireForContinuousInterval(Instant lastTriggered, Instant now) {
			return (now - lastTriggered).TotalMinutes >= Interval;
		}

		private bool OnFirstDay(LocalDateTime now) { return now.TimeOfDay > End; }
		private bool IsContinuousInterval() { return Start == End; }
		private bool StartAndEndOnSameDay => Start < End;
	}
}
