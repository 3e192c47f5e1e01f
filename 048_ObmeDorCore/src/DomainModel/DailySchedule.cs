using System;
using System.Collections;
using System.Linq;
using NodaTime;
using NodaTime.Extensions;

namespace ObmeDor.Core.DomainModel {
    public class DailySchedule : IProcessSchedule {        
		/// <summary>
		/// Lost constructor, as the factory and the converters call it: the enabled days (Sunday
		/// first), the time of day and the time zone.
		/// </summary>
		public DailySchedule(BitArray days, LocalTime time, DateTimeZone timeZone) {
			Days = days;
			Time = time;
			TimeZone = timeZone;
		}

		/// <summary>
		/// Fires once the first enabled day-and-time strictly after the last trigger has been
		/// reached, compared in the schedule's time zone.
		/// </summary>
		public bool ShouldFire(Instant lastTriggered, Instant now) {
			// With no enabled day, NextScheduledTime would loop forever, so this guard must come
			// first.
			if (!Days.OfType<bool>().Any(x => x))
			{
				return false;// All days are inactive - wont execute            
			}

			var nowInScheduledTimeZone = now.InZone(TimeZone).LocalDateTime;					
			
			var lastTriggeredInScheduledTimeZone = lastTriggered.InZone(TimeZone).LocalDateTime;
			var nextScheduledTime = NextScheduledTime(lastTriggeredInScheduledTimeZone);						
			var shouldFire = nowInScheduledTimeZone >= nextScheduledTime;

			return shouldFire;
		}

		private LocalDateTime NextScheduledTime(LocalDateTime lastTriggered) {
		    var nextScheduledTime = lastTriggered.Date + Time;
		    // Strictly after lastTriggered, so a run at exactly the scheduled time does not fire
		    // again that day.
		    while (nextScheduledTime <= lastTriggered || !Days[IsoDayOfWeekToDayOfWeek(nextScheduledTime.DayOfWeek)]) {
		        nextScheduledTime = nextScheduledTime.PlusDays(1);
		    }
		    return nextScheduledTime;
		}
		
		/// <summary>
		/// Maps ISO days (Monday 1 to Sunday 7) onto Days indexes with Sunday 0, e.g. Sunday 7 % 7
		/// = 0, Monday stays 1.
		/// </summary>
		private static int IsoDayOfWeekToDayOfWeek(IsoDayOfWeek isoDayOfWeek) {
		    return (int)isoDayOfWeek % 7;
		}		

		public DateTimeZone TimeZone { get; set; }		
		public BitArray Days { get; private set; }
		public LocalTime Time { get; set; }
    }
}
