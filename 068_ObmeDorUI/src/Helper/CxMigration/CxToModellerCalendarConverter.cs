/*
 * Converts CubeXpress calendar hierarchies into the modeller's regular and fiscal calendar types.
 * Both factory methods translate time periods flag by flag. The fiscal one also maps week pattern
 * and year naming through switches that throw ArgumentOutOfRangeException on a value they do not
 * list. Each result gets a fresh Guid, so converting the same source twice yields two calendars
 * that differ only by id.
 */
using System;
using ObmeDor.Core.Date;
using CxFiscalCalendarHierarchy = ObmeDor.MigrationAssistant.CubeXpress.FiscalCalendarHierarchy;
using CxRegularCalendarHierarchy = ObmeDor.MigrationAssistant.CubeXpress.RegularCalendarHierarchy;
using CxWeekPattern = ObmeDor.MigrationAssistant.CubeXpress.WeekPattern;
using CxYearNamingConvention = ObmeDor.MigrationAssistant.CubeXpress.YearNamingConvention;
using TimePeriodFlag = ObmeDor.MigrationAssistant.CubeXpress.TimePeriodFlag;

namespace ObmeDor.UI.Helper.CxMigration
{
    internal class CxToModellerCalendarConverter
    {
        /// <summary>
        /// The start day and month are passed through unchanged and are also used to resolve the
        /// "most days" naming rule. An unlisted week pattern or naming value throws, so no calendar
        /// is built.
        /// </summary>
        public static FiscalCalendarHierarchy CreateFiscalCalendar(CxFiscalCalendarHierarchy c)
        {
            return new FiscalCalendarHierarchy(
                id: Guid.NewGuid(),
                calendarName: c.CalendarName,
                timePeriods: ConvertTimePeriods(c.TimePeriods),
                calendarStartDay: c.CalendarStartDay,
                calendarStartMonth: c.CalendarStartMonth,
                yearNamingConvention: ConvertYearNamingConvention(c.YearNamingConvention, c.CalendarStartMonth, c.CalendarStartDay),
                firstDayOfWeek: c.FirstDayOfWeek,
                weekPattern: ConvertWeekPattern(c.WeekPattern));
        }

        /// <summary>
        /// Only name, time periods and first day of week are carried over; no fiscal start or week
        /// pattern applies to this type.
        /// </summary>
        public static RegularCalendarHierarchy CreateRegularCalendar(CxRegularCalendarHierarchy c)
        {
            return new RegularCalendarHierarchy(
                id: Guid.NewGuid(),
                calendarName: c.CalendarName,
                timePeriods: ConvertTimePeriods(c.TimePeriods),
                firstDayOfWeek: c.FirstDayOfWeek);
        }

        /// <summary>
        /// Each of the six legacy patterns maps to exactly one modeller pattern. Any other value,
        /// such as an unnamed numeric cast, throws rather than falling back to a default.
        /// </summary>
        private static WeekPattern ConvertWeekPattern(CxWeekPattern weekPattern)
        {
            switch (weekPattern)
            {
                case CxWeekPattern.RestOfCalendarAfterFirstDayOfTheYear:
                    return WeekPattern.CalendarWeeks;
                case CxWeekPattern.SevenDayPeriodsStartingOnFirstDayOfTheYear:
                    return WeekPattern.WholeWeeks52;
                case CxWeekPattern.FirstFourWeeksAreInFirstMonth:
                    return WeekPattern.W445;
                case CxWeekPattern.SecondFourWeeksAreInFirstMonth:
                    return WeekPattern.W454;
                case CxWeekPattern.FirstFiveWeeksAreInFirstMonth:
                    return WeekPattern.W544;
                case CxWeekPattern.LastThreeWeeksHaveThirteenWeeks:
                    return WeekPattern.WholeMonths13;
                default:
                    throw new ArgumentOutOfRangeException(nameof(weekPattern));
            }
        }

        /// <summary>
        /// Worked cases for the "most days" rule: start month 6, day 30 gives StartYear; month 7,
        /// day 2 gives StartYear; month 7, day 3 gives EndYear; month 10, day 1 gives EndYear.
        /// </summary>
        private static YearNamingConvention ConvertYearNamingConvention(CxYearNamingConvention yearNamingConvention, int calendarStartMonth, int calendarStartDay)
        {
            switch (yearNamingConvention)
            {
                case CxYearNamingConvention.HighestNumberedCalendarYear:
                    return YearNamingConvention.EndYear;
                case CxYearNamingConvention.LowestNumberedCalendarYear:
                    return YearNamingConvention.StartYear;
                case CxYearNamingConvention.CalendarYearWithMostDays:
                    // A fiscal year starting on or before 2 July has most of its days in its start year.
                    return calendarStartMonth < 7 || (calendarStartMonth == 7 && calendarStartDay <= 2)
                        ? YearNamingConvention.StartYear
                        : YearNamingConvention.EndYear;
                default:
                    throw new ArgumentOutOfRangeException(nameof(yearNamingConvention));
            }
        }

        private static TimePeriods ConvertTimePeriods(TimePeriodFlag cxTimePeriods)
        {
            // Starts with no flags set. A legacy value with none of the five flags below yields an
            // empty TimePeriods.
            var newTimePeriods = default(TimePeriods);

            // Flags are translated one by one because the two enums' numeric values are not
            // assumed to match. Any legacy flag not listed is dropped. For example, Day|Month|Year
            // maps to TimePeriods.Date|Month|Year.
            newTimePeriods = AddNewFlag(cxTimePeriods, TimePeriodFlag.Day, newTimePeriods, TimePeriods.Date);
            newTimePeriods = AddNewFlag(cxTimePeriods, TimePeriodFlag.Week, newTimePeriods, TimePeriods.Week);
            newTimePeriods = AddNewFlag(cxTimePeriods, TimePeriodFlag.Month, newTimePeriods, TimePeriods.Month);
            newTimePeriods = AddNewFlag(cxTimePeriods, TimePeriodFlag.Quarter, newTimePeriods, TimePeriods.Quarter);
            newTimePeriods = AddNewFlag(cxTimePeriods, TimePeriodFlag.Year, newTimePeriods, TimePeriods.Year);

            return newTimePeriods;
        }

        /// <summary>
        /// HasFlag is true when every bit of oldFlag is set in oldPeriods. For example, oldPeriods
        /// Week|Year with oldFlag Week adds newFlag; with oldFlag Month it returns newPeriods
        /// unchanged.
        /// </summary>
        private static TimePeriods AddNewFlag(TimePeriodFlag oldPeriods, TimePeriodFlag oldFlag, TimePeriods newPeriods, TimePeriods newFlag)
        {
            if (oldPeriods.HasFlag(oldFlag))
            {
                newPeriods |= newFlag;
            }

            return newPeriods;
        }
    }
}
