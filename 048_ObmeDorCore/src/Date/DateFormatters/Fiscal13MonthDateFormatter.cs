/*
 * Thirteen-month variant of the week-aligned fiscal calendar: each month is four weeks (28 days)
 * counted from the normalised year start, and the thirteenth month takes every day from day 336
 * on. Quarter, semester, day or month of quarter and the calendar year of a month start throw
 * NotSupportedException.
 */
using System;
using NodaTime;

namespace ObmeDor.Core.Date.DateFormatters
{
    public class Fiscal13MonthDateFormatter : WeekAlignedFiscalDateFormatter
    {
        private const int WeeksPerMonth = 4;
        private const int DaysPerWeek = 7;

        public Fiscal13MonthDateFormatter(int startMonth, int startDay, DayOfWeek firstDayOfWeek)
            : base(startMonth, startDay, firstDayOfWeek)
        {
        }

        public override bool NamedMonths => false;

        public override int GetCalendarYearForStartDateOfMonth(LocalDate date)
        {
            throw new NotSupportedException();
        }

        public override int GetSemesterOfYear(LocalDate date)
        {
            throw new NotSupportedException();
        }

        public override int GetQuarterOfYear(LocalDate date)
        {
            throw new NotSupportedException();
        }

        public override int GetMonthOfQuarter(LocalDate date)
        {
            throw new NotSupportedException();
        }

        public override int GetDayOfQuarter(LocalDate date)
        {
            throw new NotSupportedException();
        }

        protected override int MonthsElapsedSinceStartOfYear(LocalDate date)
        {
            return MonthsElapsed(DaysElapsedSinceStartOfYear(date));
        }

        /// <summary>
        /// Example: 60 elapsed days give 60 / 28 = 2 whole months; 340 days exceed 336 and give 12,
        /// so a 53rd week stays in month 13.
        /// </summary>
        private static int MonthsElapsed(int daysElapsedSinceStartOfYear)
        {
            return daysElapsedSinceStartOfYear > DaysPerWeek * WeeksPerMonth * 12
                ? 12
                : daysElapsedSinceStartOfYear / (DaysPerWeek * WeeksPerMonth);
        }

        /// <summary>
        /// In month 13 of a 371-day year this can reach 34, giving day of month 35.
        /// </summary>
        protected override int DaysElapsedThisMonth(LocalDate date)
        {
            int elapsed = DaysElapsedSinceStartOfYear(date);
            return elapsed - MonthsElapsed(elapsed) * WeeksPerMonth * DaysPerWeek;
        }
    }
}
