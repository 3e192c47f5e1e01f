/*
 * Result of locating a fiscal year: its week-aligned first day plus the start and end
 * calendar-year labels, which differ by one unless the year begins on 1 January.
 */
using NodaTime;

namespace ObmeDor.Core.Date.DateFormatters
{
    internal struct FiscalYear
    {
        public FiscalYear(LocalDate firstDay, int startYear, int endYear)
        {
            FirstDay = firstDay;
            StartYear = startYear;
            EndYear = endYear;
        }

        public LocalDate FirstDay { get; }
        public int StartYear { get; }
        public int EndYear { get; }
    }
}
