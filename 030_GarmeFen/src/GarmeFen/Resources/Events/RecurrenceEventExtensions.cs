/*
 * Helpers over recurrence events: a dispatch by runtime type to one of six handlers, and a split
 * of a weekly recurrence's day flags into single values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace GarmeFen.Resources.Events
{
	public static class RecurrenceEventExtensions
	{
		[Pure]
		public static T Match<T>(this RecurrenceEvent recurrence,
								  [InstantHandle] Func<DailyRecurrenceEvent, T> daily,
								  [InstantHandle] Func<WeeklyRecurrenceEvent, T> weekly,
								  [InstantHandle] Func<WeeklyMonthlyRecurrenceEvent, T> weeklyMonthly,
								  [InstantHandle] Func<NDayNMonthlyRecurrenceEvent, T> nDayNMonthly,
								  [InstantHandle] Func<WeeklyYearlyRecurrenceEvent, T> weeklyYearly,
								  [InstantHandle] Func<DatedYearlyRecurrenceEvent, T> yearly)
		{
			// A null recurrence or any other subtype matches no case and throws
			// ArgumentOutOfRangeException.
			switch (recurrence)
			{
				case DailyRecurrenceEvent d:
					return daily(d);
				case WeeklyRecurrenceEvent w:
					return weekly(w);
				case WeeklyMonthlyRecurrenceEvent wm:
					return weeklyMonthly(wm);
				case NDayNMonthlyRecurrenceEvent ndnm:
					return nDayNMonthly(ndnm);
				case WeeklyYearlyRecurrenceEvent wy:
					return weeklyYearly(wy);
				case DatedYearlyRecurrenceEvent y:
					return yearly(y);
				default:
					throw new ArgumentOutOfRangeException(nameof(recurrence), recurrence, null);

			}
		}

		public static IEnumerable<Weekdays> GetWeekdays(this WeeklyRecurrenceEvent recurrence)
		{
			// The combined values are excluded so that only the remaining enum values are tested,
			// in Enum.GetValues order. Each one whose bits are all set in RecurrenceDays is
			// returned. None is excluded because (0 & x) == 0 would always match it.
			var possibleValues = new[] { Weekdays.None, Weekdays.Workdays, Weekdays.WeekendDays, Weekdays.Everyday };
			return Enum.GetValues(typeof(Weekdays)).Cast<Weekdays>().Except(possibleValues).Where(d => (d & recurrence.RecurrenceDays) == d);
		}
	}
}
