/*
 * Twelve-month fiscal calendar on week-aligned years: every quarter is 13 weeks (91 days), split
 * into months of WeeksInFirstMonth, WeeksInSecondMonth and the remaining weeks. Quarter and month
 * positions come from whole weeks since the normalised year start, capped so that a 53rd week
 * stays in quarter four and its last month.
 */
using System;
using NodaTime;

namespace ObmeDor.Core.Date.DateFormatters
{
    public abstract class WeekAligned12MonthFiscalDateFormatter : WeekAlignedFiscalDateFormatter
    {
        protected WeekAligned12MonthFiscalDateFormatter(int startMonth, int startDay, DayOfWeek firstDayOfWeek)
            : base(startMonth, startDay, firstDayOfWeek)
        {
        }
        public override bool NamedMonths => true;

        /// <summary>
        /// With StartMonth 7 and fiscal year 2025: fiscal month 4 gives 3 + 6 = 9, below 12, so
        /// 2024; fiscal month 7 gives 12, so 2025.
        /// </summary>
        public override int GetCalendarYearForStartDateOfMonth(LocalDate date)
        {
            int fiscalYear = GetYear(date);
            int fiscalMonth = StartMonth - 1;
            if (MonthsElapsedSinceStartOfYear(date) + fiscalMonth < 12)
                return StartYearEqualsEndYear ? fiscalYear : fiscalYear - 1;
            return fiscalYear;
        }

        private int DaysPerQuarter => 91;
        private int DaysInFirstMonth => WeeksInFirstMonth*7;
        private int DaysInSecondMonth => WeeksInSecondMonth*7;

        protected abstract int WeeksInFirstMonth { get; }
        protected abstract int WeeksInSecondMonth { get; }

        /// <summary>
        /// The first 26 whole weeks are semester 1; every later week, including a 53rd, is semester
        /// 2.
        /// </summary>
        public override int GetSemesterOfYear(LocalDate date) => 
            WeeksElapsedSinceStartOfYear(date) < 26 ? 1 : 2;

        public override int GetQuarterOfYear(LocalDate date)
        {
            return QuartersElapsedSinceStartOfYear(date) + 1;
        }

        /// <summary>
        /// Example for 4-4-5: 22 whole weeks are one full quarter with 9 weeks left, which is at
        /// least 8, so 3 + 2 = 5 months elapsed, fiscal month 6.
        /// </summary>
        protected override int MonthsElapsedSinceStartOfYear(LocalDate date)
        {
            var wholeWeeksElapsed = WeeksElapsedSinceStartOfYear(date);
            var wholeQuartersElapsed = QuartersElapsedSinceStartOfYear(wholeWeeksElapsed);
            var wholeMonthsElapsedThisQuarter = MonthsElapsedThisQuarter(wholeWeeksElapsed, wholeQuartersElapsed);

            return 3 * wholeQuartersElapsed + wholeMonthsElapsedThisQuarter;
        }

        private int MonthsElapsedThisQuarter(int wholeWeeksElapsed, int wholeQuartersElapsed)
        {
            int wholeWeeksElapsedThisYear = wholeWeeksElapsed - wholeQuartersElapsed * 13;

            // In quarter four of a 53-week year the count reaches 13, which still maps to the last
            // month, giving it six weeks.
            if (wholeWeeksElapsedThisYear >= WeeksInFirstMonth + WeeksInSecondMonth) return 2;
            if (wholeWeeksElapsedThisYear >= WeeksInFirstMonth) return 1;
            return 0;
        }

        /// <summary>
        /// Example for 4-4-5: 150 days elapsed is 21 weeks, or one quarter, leaving 59 days; 59 -
        /// 56 = 3, so it is day 4 of the third month.
        /// </summary>
        protected override int DaysElapsedThisMonth(LocalDate date)
        {
            var daysElapsedThisYear = DaysElapsedSinceStartOfYear(date);
            var daysElapsedThisQuarter = DaysElapsedThisQuarter(date, daysElapsedThisYear);

            if (daysElapsedThisQuarter >= DaysInFirstMonth + DaysInSecondMonth)
                return daysElapsedThisQuarter - (DaysInFirstMonth + DaysInSecondMonth);

            if (daysElapsedThisQuarter >= DaysInFirstMonth)
                return daysElapsedThisQuarter - DaysInFirstMonth;

            return daysElapsedThisQuarter;
        }

        public override int GetDayOfQuarter(LocalDate date)
        {
            var daysElapsedThisYear = DaysElapsedSinceStartOfYear(date);
            return DaysElapsedThisQuarter(date, daysElapsedThisYear) + 1;
        }

        public override int GetMonthOfQuarter(LocalDate date)
        {
            var wholeWeeksElapsed = WeeksElapsedSinceStartOfYear(date);
            return MonthsElapsedThisQuarter(wholeWeeksElapsed, QuartersElapsedSinceStartOfYear(wholeWeeksElapsed)) + 1;
        }

        /// <summary>
        /// Uses the capped quarter count, so a day in a 53rd week can lie up to 97 days into
        /// quarter four.
        /// </summary>
        private int DaysElapsedThisQuarter(LocalDate date, int daysElapsedThisYear)
        {
            return daysElapsedThisYear - QuartersElapsedSinceStartOfYear(date) * DaysPerQuarter;
        }

        private int QuartersElapsedSinceStartOfYear(LocalDate date)
        {
            return Math.Min(3, WeeksElapsedSinceStartOfYear(date) / 13);
        }

        /// <summary>
        /// Same rule for callers that already hold the week count, sparing another fiscal-year
        /// lookup.
        /// </summary>
        private int QuartersElapsedSinceStartOfYear(int wholeWeeksElapsed)
        {
            return Math.Min(3, wholeWeeksElapsed / 13);
        }


    }
}
