/*
 * Shared base for formatters that place a date within a year starting on StartMonth and StartDay,
 * with weeks beginning on FirstDayOfWeek. Subclasses decide the year label and every position
 * within the year. This class only combines a year and a position into period keys.
 */
using System;
using NodaTime;

namespace ObmeDor.Core.Date.DateFormatters
{
    public abstract class ConventionalDateFormatter: IConventionalDateFormatter
    {
        public int StartMonth { get; }
        public int StartDay { get; }
        protected DayOfWeek FirstDayOfWeek { get; }
        /// <summary>
        /// Only a 1 January start keeps each year inside one calendar year; otherwise the
        /// subclasses shown label a year that straddles two calendar years by the later one.
        /// </summary>
        public bool StartYearEqualsEndYear => StartMonth == 1 && StartDay == 1;
        public abstract bool NamedMonths { get; }

        protected ConventionalDateFormatter(int startMonth, int startDay, DayOfWeek firstDayOfWeek)
        {
            StartMonth = startMonth;
            StartDay = startDay;
            FirstDayOfWeek = firstDayOfWeek;
        }

        /// <summary>
        /// Keys are the year times 100 plus the position, so fiscal year 2024, semester 2 gives
        /// 202402 and keys of one kind sort by year, then period.
        /// </summary>
        public int GetSemester(LocalDate date) => GetYear(date) * 100 + GetSemesterOfYear(date);
        public int GetQuarter(LocalDate date) => GetYear(date) * 100 + GetQuarterOfYear(date);
        public int GetMonth(LocalDate date) => GetYear(date) * 100 + GetMonthOfYear(date);
        public int GetWeek(LocalDate date) => GetYear(date) * 100 + GetWeekOfYear(date);

        public abstract int GetYear(LocalDate date);
        public abstract int GetSemesterOfYear(LocalDate date);
        public abstract int GetQuarterOfYear(LocalDate date);
        public abstract int GetMonthOfQuarter(LocalDate date);
        public abstract int GetDayOfQuarter(LocalDate date);
        public abstract int GetMonthOfYear(LocalDate date);
        public abstract int GetWeekOfYear(LocalDate date);
        public abstract int GetDayOfYear(LocalDate date);
        public abstract int GetDayOfMonth(LocalDate date);
        public abstract int GetCalendarYearForStartDateOfMonth(LocalDate date);
    }
}
