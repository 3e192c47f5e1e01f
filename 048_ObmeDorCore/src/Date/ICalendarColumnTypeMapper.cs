/*
 * Maps each CalendarColumnType value to an analytics ReportingType.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date.Columns;

namespace ObmeDor.Core.Date
{
    public interface ICalendarColumnTypeMapper
    {
        ReportingType GetReportingType(CalendarColumnType calendarColumnType);
    }
}
