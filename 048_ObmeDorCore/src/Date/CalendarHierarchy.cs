/*
 * Builds the column populators for one calendar's hierarchy of time levels. The TimePeriods flags
 * decide which levels appear, always in the order Year, Semester, Quarter, Month, Week, and each
 * populator gets the calendar name and the short form of the id. Subclasses supply the date and
 * caption formatters, the calendar type and visitor dispatch. There are three families of
 * populators: plain populators, caption populators for a list of languages, and ordered populators
 * for a single language. All are produced by iterators, so each enumeration creates new populator
 * objects and reads the current TimePeriods and CalendarName.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Date.ColumnPopulators;
using ObmeDor.Core.Date.ColumnPopulators.Ordered;
using ObmeDor.Core.Date.Captions.Formatters;
using ObmeDor.Core.Date.Captions.Populators;
using ObmeDor.Core.Date.DateFormatters;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.Date
{
	public abstract class CalendarHierarchy
	{
		/// <summary>
		/// The id is fixed at construction, while the name, periods and first weekday can be
		/// changed later through their setters.
		/// </summary>
		private readonly Guid _id;

		protected CalendarHierarchy(Guid id, string calendarName, TimePeriods timePeriods, DayOfWeek firstDayOfWeek)
		{
			_id = id;
			FirstDayOfWeek = firstDayOfWeek;
			TimePeriods = timePeriods;
			CalendarName = calendarName;
		}

		public DayOfWeek FirstDayOfWeek { get; set; }

		public TimePeriods TimePeriods { get; set; }

		/// <summary>
		/// Each read runs the iterator again and returns new populator instances, not a cached set.
		/// </summary>
		public IEnumerable<CalendarColumnPopulator> ColumnPopulators => CreateColumnPopulators(GetDateFormatter);

		public IEnumerable<IColumnPopulator> CaptionPopulators(IEnumerable<CultureInfo> languages, int maxLength)
		{
			// The languages are copied into one list here, so every caption populator shares that
			// list and a lazy source is not enumerated once per populator.
			return CreateCaptionPopulators(DateCaptionFormatter, languages.ToList(), maxLength);
		}

		public IEnumerable<IColumnPopulator> AllOrderedColumnPopulators(CultureInfo language, int maxLength)
		{
			foreach (var populator in OrderedColumnPopulators(language, maxLength))
			{
				yield return populator;
			}
			// HasFlag with two flags is true only when both are set. For example, Quarter|Month
			// passes, while Year|Quarter fails. The ordered family has no month-of-quarter
			// populator, so one is appended after the last ordered level.
			if (TimePeriods.HasFlag(TimePeriods.Quarter | TimePeriods.Month))
			{
				yield return new MonthOfQuarterPopulator(GetDateFormatter, CalendarName, Id.FormatShort());
			}
		}

		private IEnumerable<OrderedColumnPopulator> OrderedColumnPopulators(CultureInfo language, int maxLength)
		{
			return CreateOrderedColumnPopulators(GetDateFormatter, DateCaptionFormatter, language, maxLength);
		}

		public string CalendarName { get; set; }

		public IEnumerable<IOrderedColumn> OrderedLevelColumns(CultureInfo language, int maxLength)
		{
			// Goes through OrderedColumnPopulators and not AllOrderedColumnPopulators, so these
			// level columns never include the month-of-quarter column.
			return OrderedColumnPopulators(language, maxLength).Select(p => p.LevelColumn);
		}

		/// <summary>
		/// Populators whose LevelColumn is null are dropped from the result.
		/// </summary>
		public IEnumerable<ICaptionedColumn> CaptionedLevelColumns => ColumnPopulators.Select(p => p.LevelColumn).NotNull();

		public Guid Id => _id;

		protected abstract IConventionalDateFormatter GetDateFormatter { get; }

		protected abstract IConventionalDateCaptionFormatter DateCaptionFormatter { get; }

		private IEnumerable<ConventionalColumnPopulator> CreateColumnPopulators(IConventionalDateFormatter formatter)
		{
			if (TimePeriods.HasFlag(TimePeriods.Year))
			{
				yield return new YearPopulator(formatter, CalendarName, Id.FormatShort());
			}
			if (TimePeriods.HasFlag(TimePeriods.Semester))
			{
				yield return new SemesterPopulator(formatter, CalendarName, Id.FormatShort());
			}
			if (TimePeriods.HasFlag(TimePeriods.Quarter))
			{
				yield return new QuarterPopulator(formatter, CalendarName, Id.FormatShort());
			}
			// This needs both Quarter and Month, and it is placed between the quarter and month
			// populators, which fixes the order of the output columns.
			if (TimePeriods.HasFlag(TimePeriods.Quarter | TimePeriods.Month))
			{
				yield return new MonthOfQuarterPopulator(formatter, CalendarName, Id.FormatShort());
			}
			if (TimePeriods.HasFlag(TimePeriods.Month))
			{
				yield return new MonthPopulator(formatter, CalendarName, Id.FormatShort());
			}
			if (TimePeriods.HasFlag(TimePeriods.Week))
			{
				yield return new WeekPopulator(formatter, CalendarName, Id.FormatShort());
			}
		}

		/// <summary>
		/// The caption family has no month-of-quarter populator, even when Quarter and Month are
		/// both set.
		/// </summary>
		private IEnumerable<CaptionColumnPopulator> CreateCaptionPopulators(IConventionalDateCaptionFormatter formatter,
		                                                                    IList<CultureInfo> languages,
		                                                                    int maxLength)
		{
			if (TimePeriods.HasFlag(TimePeriods.Year))
			{
				yield return new YearCaptionPopulator(formatter, CalendarName, Id.FormatShort(), languages, maxLength);
			}
			if (TimePeriods.HasFlag(TimePeriods.Semester))
			{
				yield return new SemesterCaptionPopulator(formatter, CalendarName, Id.FormatShort(), languages, maxLength);
			}
			if (TimePeriods.HasFlag(TimePeriods.Quarter))
			{
				yield return new QuarterCaptionPopulator(formatter, CalendarName, Id.FormatShort(), languages, maxLength);
			}
			if (TimePeriods.HasFlag(TimePeriods.Month))
			{
				yield return new MonthCaptionPopulator(formatter, CalendarName, Id.FormatShort(), languages, maxLength);
			}
			if (TimePeriods.HasFlag(TimePeriods.Week))
			{
				yield return new WeekCaptionPopulator(formatter, CalendarName, Id.FormatShort(), languages, maxLength);
			}
		}

		/// <summary>
		/// Only the month populator is given maxLength; the other ordered levels take the language
		/// but no length limit.
		/// </summary>
		private IEnumerable<OrderedColumnPopulator> CreateOrderedColumnPopulators(IConventionalDateFormatter dateFormatter,
		                                                                          IConventionalDateCaptionFormatter dateCaptionFormatter,
		                                                                          CultureInfo language,
		                                                                          int maxLength)
		{
			if (TimePeriods.HasFlag(TimePeriods.Year))
			{
				yield return new OrderedYearPopulator(CalendarName, _id.FormatShort(), dateFormatter, dateCaptionFormatter, language);
			}
			if (TimePeriods.HasFlag(TimePeriods.Semester))
			{
				yield return new OrderedSemesterPopulator(CalendarName, _id.FormatShort(), dateFormatter, dateCaptionFormatter, language);
			}
			if (TimePeriods.HasFlag(TimePeriods.Quarter))
			{
				yield return new OrderedQuarterPopulator(CalendarName, _id.FormatShort(), dateFormatter, dateCaptionFormatter, language);
			}
			if (TimePeriods.HasFlag(TimePeriods.Month))
			{
				yield return new OrderedMonthPopulator(CalendarName, Id.FormatShort(), dateFormatter, dateCaptionFormatter, language, maxLength);
			}
			if (TimePeriods.HasFlag(TimePeriods.Week))
			{
				yield return new OrderedWeekPopulator(CalendarName, _id.FormatShort(), dateFormatter, dateCaptionFormatter, language);
			}
		}

		public abstract CalendarType Type { get; }

		/// <summary>
		/// Double dispatch lets callers such as the summary provider handle each concrete hierarchy
		/// type without casting.
		/// </summary>
		public abstract T Accept<T>(ICalendarHierarchyVisitor<T> visitor);
	}
}
