using NodaTime;

namespace ObmeDor.Core.Date.DateFormatters
{
    /// <summary>
    /// Of-year and of-quarter values are positions within the period; the others identify the
    /// period itself.
    /// </summary>
    public interface IConventionalDateFormatter
    {
        int GetYear(LocalDate date);
        int GetCalendarYearForStartDateOfMonth(LocalDate date);
        int GetSemesterOfYear(LocalDate date);
        int GetQuarterOfYear(LocalDate date);
        int GetMonthOfQuarter(LocalDate date);
        int GetDayOfQuarter(LocalDate date);
        int GetMonthOfYear(LocalDate date);
        int GetWeekOfYear(LocalDate date);
        int GetDayOfYear(LocalDate date);
        int GetDayOfMonth(LocalDate date);
        int GetSemester(LocalDate date);
        int GetQuarter(LocalDate date);
        int GetMonth(LocalDate date);
        int GetWeek(LocalDate date);
        /// <summary>
        /// When true, a fiscal year begins and ends in one calendar year, which changes how the
        /// year is named.
        /// </summary>
        bool StartYearEqualsEndYear { get; }
        bool NamedMonths { get; }
        int StartMonth { get; }
    }
}
