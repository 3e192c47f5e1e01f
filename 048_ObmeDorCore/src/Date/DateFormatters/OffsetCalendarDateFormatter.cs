/*
 * Calendar whose months, quarters and semesters are ordinary calendar periods shifted to begin on
 * StartMonth and StartDay. Month and day-of-month are read from the date moved back by StartDay-1
 * days and StartMonth-1 months. Day, week and day-of-quarter counts measure from the start found
 * by GetStartOfYear. A year not starting on 1 January is labelled by the calendar year it ends in.
 */
using System;
using NodaTime;
using NodaTime.Extensions;

namespace ObmeDor.Core.Date.DateFormatters
{
    public class OffsetCalendarDateFormatter : ConventionalDateFormatter
    {
        public OffsetCalendarDateFormatter(int startMonth, int startDay, DayOfWeek firstDayOfWeek)
            : base(startMonth, startDay, firstDayOfWeek)
        {
        }
        public override bool NamedMonths => true;

        /// <summary>
        /// With a 1 April start, 10 May 2024 is past the start month and gives 2025, while 1 March
        /// 2024 gives 2024.
        /// </summary>
        public override int GetYear(LocalDate date)
        {
            if (StartYearEqualsEndYear)
                return date.Year;

            if (date.Month > StartMonth)
                return date.Year + 1;

            if (date.Month == StartMonth && date.Day >= StartDay)
                return date.Year + 1;

            return date.Year;
        }

        public override int GetCalendarYearForStartDateOfMonth(LocalDate date)
        {
            // With StartDay 16, 5 January 2025 moves back 15 days to 21 December 2024, so its
            // month began in 2024.
            return date.PlusDays(1 - StartDay).Year;
        }

        public override int GetSemesterOfYear(LocalDate date)
        {
            return (GetMonthOfYear(date) - 1) / 6 + 1;
        }

        public override int GetQuarterOfYear(LocalDate date)
        {
            return (GetMonthOfYear(date) - 1) / 3 + 1;
        }

        public override int GetMonthOfQuarter(LocalDate date)
        {
            return (GetMonthOfYear(date) - 1) % 3 + 1;
        }

        public override int GetDayOfQuarter(LocalDate date)
        {
            var quarterStart = GetStartOfYear(date);
            // Anchoring to day 1 before PlusMonths avoids NodaTime clamping a late day to a
            // shorter month's end; StartDay is added back afterwards.
            var firstOfStartMonth = quarterStart.PlusDays(1 - StartDay);

            // Tries the starts three, six and nine months on and keeps the last one not after the
            // date. With a 1 April start and 20 August, 1 July qualifies and 1 October does not,
            // giving 50 + 1 = day 51.
            for (var i = 0; i < 3; i++)
            {
                var monthLaterStart = firstOfStartMonth.PlusMonths(3 * (i + 1)).PlusDays(StartDay - 1);
                if (monthLaterStart > date)
                    break;

                quarterStart = monthLaterStart;
            }

            return DaysBetween(quarterStart, date) + 1;
        }

        public override int GetMonthOfYear(LocalDate date)
        {
            // With a 1 April start, 20 August becomes 20 May, month 5; with StartDay 16, 10 May
            // becomes 25 January, month 1, since that month runs from 16 April to 15 May.
            var mockDate = date.PlusDays(1 - StartDay).PlusMonths(1 - StartMonth);
            return mockDate.Month;
        }

        public override int GetWeekOfYear(LocalDate date)
        {
            var startOfYear = GetStartOfYear(date);
            if (startOfYear.DayOfWeek == FirstDayOfWeek.ToIsoDayOfWeek())
            {
                return DaysBetween(startOfYear, date) / 7 + 1;
            }

            // Starting six days in and stepping back finds the first FirstDayOfWeek after the year
            // start; the days before it form a short week 1.
            var eligibleFirstDayDate = startOfYear.PlusDays(6);
            while (eligibleFirstDayDate.DayOfWeek != FirstDayOfWeek.ToIsoDayOfWeek())
            {
                eligibleFirstDayDate = eligibleFirstDayDate.PlusDays(-1);
            }

            // Adding 7 keeps the dividend non-negative for those earlier days, so they give week 1
            // and the found day gives week 2; for example, a Wednesday start with Monday weeks
            // makes Wednesday to Sunday week 1.
            return (DaysBetween(eligibleFirstDayDate, date) + 7) / 7 + 1;
        }

        public override int GetDayOfYear(LocalDate date)
        {
            return DaysBetween(GetStartOfYear(date), date) + 1;
        }

        private LocalDate GetStartOfYear(LocalDate date)
        {
            var startOfYear = new LocalDate(date.Year, StartMonth, StartDay);
            if (startOfYear > date)
            {
                startOfYear = startOfYear.PlusYears(-1);
            }

            return startOfYear;
        }

        public override int GetDayOfMonth(LocalDate date)
        {
            // With StartDay 16, 20 May moves back to 5 May, day 5, and 16 May is day 1.
            return date.PlusDays(1 - StartDay).Day;
        }

        private static int DaysBetween(LocalDate start, LocalDate end)
        {
            var period = Period.Between(start, end, PeriodUnits.Days);
            return period.Days;
        }
    }
}
