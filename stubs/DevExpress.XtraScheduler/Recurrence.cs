// Stand-in for DevExpress.XtraScheduler (not served here): a pattern appointment, its recurrence
// rule and the calculator of its next occurrence, written from 030's recurrence events
// (daily, weekly, monthly and yearly schedules of publications). Only what those call.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraScheduler
{
	public enum AppointmentType
	{
		Normal,
		Pattern,
		Occurrence,
		ChangedOccurrence,
		DeletedOccurrence
	}

	public enum RecurrenceType
	{
		Daily,
		Weekly,
		Monthly,
		Yearly,
		Minutely,
		Hourly
	}

	/// <summary>Days of the week as flags; Sunday is the lowest bit.</summary>
	[Flags]
	public enum WeekDays
	{
		Sunday = 1,
		Monday = 2,
		Tuesday = 4,
		Wednesday = 8,
		Thursday = 16,
		Friday = 32,
		Saturday = 64,
		WorkDays = Monday | Tuesday | Wednesday | Thursday | Friday,
		WeekendDays = Saturday | Sunday,
		EveryDay = WorkDays | WeekendDays
	}

	public enum WeekOfMonth
	{
		None,
		First,
		Second,
		Third,
		Fourth,
		Last
	}

	public enum RecurrenceRange
	{
		NoEndDate,
		OccurrenceCount,
		EndByDate
	}

	/// <summary>
	/// The rule of a recurring appointment: occurrences fall at Start's time of day, from Start on.
	/// </summary>
	public class RecurrenceInfo
	{
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public RecurrenceRange Range { get; set; }
		public int OccurrenceCount { get; set; } = 1;
		public RecurrenceType Type { get; set; }
		public int Periodicity { get; set; } = 1;
		public WeekDays WeekDays { get; set; } = WeekDays.EveryDay;
		public WeekOfMonth WeekOfMonth { get; set; }
		public int DayNumber { get; set; } = 1;
		public int Month { get; set; } = 1;
	}

	public class Appointment : IDisposable
	{
		public Appointment(AppointmentType type)
		{
			Type = type;
		}

		public AppointmentType Type { get; }

		public RecurrenceInfo RecurrenceInfo { get; } = new RecurrenceInfo();

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Walks the occurrences of a recurrence rule in time order.
	/// </summary>
	public class OccurrenceCalculator
	{
		// Ends the walk of a rule that matches no day (e.g. no week days chosen).
		private const int MaxPeriods = 100000;

		private readonly RecurrenceInfo _info;

		private OccurrenceCalculator(RecurrenceInfo info)
		{
			_info = info;
		}

		public static OccurrenceCalculator CreateInstance(RecurrenceInfo info) => new OccurrenceCalculator(info);

		/// <summary>
		/// The first occurrence strictly after the given time, within the rule's range; DateTime.MaxValue when none is left.
		/// </summary>
		public DateTime FindNextOccurrenceTimeAfter(DateTime time, Appointment appointment)
		{
			var count = 0;
			foreach (var occurrence in Occurrences())
			{
				count++;
				if (_info.Range == RecurrenceRange.OccurrenceCount && count > _info.OccurrenceCount)
					break;
				if (_info.Range == RecurrenceRange.EndByDate && occurrence.Date > _info.End.Date)
					break;
				if (occurrence > time)
					return occurrence;
			}

			return DateTime.MaxValue;
		}

		private IEnumerable<DateTime> Occurrences()
		{
			var start = _info.Start;
			var periodicity = Math.Max(1, _info.Periodicity);
			for (var period = 0; period < MaxPeriods; period++)
			{
				foreach (var day in DaysOfPeriod(start.Date, period, periodicity))
				{
					var occurrence = day + start.TimeOfDay;
					if (occurrence >= start)
						yield return occurrence;
				}
			}
		}

		private IEnumerable<DateTime> DaysOfPeriod(DateTime startDate, int period, int periodicity)
		{
			switch (_info.Type)
			{
				case RecurrenceType.Daily:
					// Every week day of the set (e.g. work days), or every Periodicity-th day.
					if (_info.WeekDays != WeekDays.EveryDay)
					{
						var day = startDate.AddDays(period);
						if (Matches(day, _info.WeekDays))
							yield return day;
					}
					else
						yield return startDate.AddDays((double)period * periodicity);
					break;

				case RecurrenceType.Weekly:
					var weekStart = startDate.AddDays(-(int)startDate.DayOfWeek).AddDays(7.0 * period * periodicity);
					for (var i = 0; i < 7; i++)
					{
						if (Matches(weekStart.AddDays(i), _info.WeekDays))
							yield return weekStart.AddDays(i);
					}
					break;

				case RecurrenceType.Monthly:
					var month = new DateTime(startDate.Year, startDate.Month, 1).AddMonths(period * periodicity);
					if (DayInMonth(month.Year, month.Month) is { } monthDay)
						yield return monthDay;
					break;

				case RecurrenceType.Yearly:
					var year = startDate.Year + period * periodicity;
					if (year <= DateTime.MaxValue.Year - 1 && DayInMonth(year, _info.Month) is { } yearDay)
						yield return yearDay;
					break;

				default:
					throw new NotSupportedException("Recurrence type " + _info.Type + " is not supported.");
			}
		}

		/// <summary>
		/// The day number of the month (the month's last day when it is shorter), or the first..fourth or
		/// last day of the month that is one of the week days.
		/// </summary>
		private DateTime? DayInMonth(int year, int month)
		{
			var daysInMonth = DateTime.DaysInMonth(year, month);
			if (_info.WeekOfMonth == WeekOfMonth.None)
				return new DateTime(year, month, Math.Min(Math.Max(1, _info.DayNumber), daysInMonth));

			var matching = new List<DateTime>();
			for (var d = 1; d <= daysInMonth; d++)
			{
				var day = new DateTime(year, month, d);
				if (Matches(day, _info.WeekDays))
					matching.Add(day);
			}

			if (matching.Count == 0)
				return null;
			if (_info.WeekOfMonth == WeekOfMonth.Last)
				return matching[matching.Count - 1];
			var index = (int)_info.WeekOfMonth - 1;
			return index < matching.Count ? matching[index] : null;
		}

		private static bool Matches(DateTime day, WeekDays weekDays) => (weekDays & (WeekDays)(1 << (int)day.DayOfWeek)) != 0;
	}
}
