/*
 * Base for fiscal calendars whose years begin on a whole week: each nominal StartMonth/StartDay
 * date moves to the nearest FirstDayOfWeek, and year, week and day positions count from that
 * start. Subclasses supply how elapsed days split into months. A year is labelled by its end year,
 * one more than its start year unless it starts on 1 January.
 */
using System;
using NodaTime;
using NodaTime.Extensions;

namespace ObmeDor.Core.Date.DateFormatters
{
    public abstract class WeekAlignedFiscalDateFormatter : ConventionalDateFormatter
    {
        protected WeekAlignedFiscalDateFormatter(int startMonth, int startDay, DayOfWeek firstDayOfWeek)
            : base(startMonth, startDay, firstDayOfWeek)
        {
        }
        public override int GetYear(LocalDate date) => 
            DetermineFiscalYear(date).EndYear;

        public override int GetMonthOfYear(LocalDate date) => 
            MonthsElapsedSinceStartOfYear(date) + 1;

        public override int GetWeekOfYear(LocalDate date) =>
            WeeksElapsedSinceStartOfYear(date) + 1;

        public override int GetDayOfYear(LocalDate date) => 
            DaysElapsedSinceStartOfYear(date) + 1;

        public override int GetDayOfMonth(LocalDate date) => 
            DaysElapsedThisMonth(date) + 1;

        protected int WeeksElapsedSinceStartOfYear(LocalDate date) => DaysElapsedSinceStartOfYear(date) / 7;

        /// <summary>
        /// Finds the fiscal year again on each call.
        /// </summary>
        protected int DaysElapsedSinceStartOfYear(LocalDate date) => 
            Period.Between(DetermineFiscalYear(date).FirstDay, date, PeriodUnits.Days).Days;

        private FiscalYear DetermineFiscalYear(LocalDate date)
        {
            int endAdjustment = StartYearEqualsEndYear ? 0 : 1;

            int startYear = date.Year - 1;
            int endYear = date.Year;
            int nextYear = date.Year + 1;
            var startOfPreviousYear = NormalizeToFirstFourDayWeek(new LocalDate(startYear, StartMonth, StartDay), FirstDayOfWeek);
            var startOfFiscalYear = NormalizeToFirstFourDayWeek(new LocalDate(endYear, StartMonth, StartDay), FirstDayOfWeek);
            var startOfNextYear = NormalizeToFirstFourDayWeek(new LocalDate(nextYear, StartMonth, StartDay), FirstDayOfWeek);
            // Three candidates are needed because a normalised start can shift up to three days
            // either side, so dates near the turn of a calendar year may belong to a neighbouring
            // fiscal year.
            if (date < startOfFiscalYear)
                return new FiscalYear(startOfPreviousYear, startYear, startYear + endAdjustment);
            if (date < startOfNextYear)
                return new FiscalYear(startOfFiscalYear, endYear, endYear + endAdjustment);
            return new FiscalYear(startOfNextYear, nextYear, nextYear + endAdjustment);
        }

        private static LocalDate NormalizeToFirstFourDayWeek(LocalDate startOfYear, DayOfWeek firstDayOfWeek)
        {
            // The result is 0 to 6, so the shift runs from -3 to +3 days toward the nearest
            // FirstDayOfWeek; with Monday weeks, a Thursday start moves back 3 days and a Friday
            // start moves forward 3.
            int daysUntilFirstDayOfWeek = (10 + (int) firstDayOfWeek - (int) startOfYear.DayOfWeek.ToDayOfWeek()) % 7;
            int adjustment = daysUntilFirstDayOfWeek - 3;
            return startOfYear.PlusDays(adjustment);
        }

        protected abstract int MonthsElapsedSinceStartOfYear(LocalDate date);
        protected abstract int DaysElapsedThisMonth(LocalDate date);
    }
}
