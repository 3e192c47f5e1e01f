/*
 * Turns a NodaTime LocalDate into culture-specific caption strings for year, semester, quarter,
 * month and week. Each period except year comes in two forms, an OfYear variant and a bare one,
 * matching the paired CalendarColumnType members. Every method takes the same date and culture.
 */
using NodaTime;
using System.Globalization;

namespace ObmeDor.Core.Date.Captions.Formatters
{
    public interface IConventionalDateCaptionFormatter
    {
        string GetYear(LocalDate date, CultureInfo culture);
        string GetSemesterOfYear(LocalDate date, CultureInfo culture);
        string GetQuarterOfYear(LocalDate date, CultureInfo culture);
        string GetMonthOfYear(LocalDate date, CultureInfo culture);
        string GetWeekOfYear(LocalDate date, CultureInfo culture);
        string GetSemester(LocalDate date, CultureInfo culture);
        string GetQuarter(LocalDate date, CultureInfo culture);
        string GetMonth(LocalDate date, CultureInfo culture);
        string GetWeek(LocalDate date, CultureInfo culture);
    }
}
