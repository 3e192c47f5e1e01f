/*
 * Maps each forecasting granularity to the calendar column type of the same name. Any value other
 * than the five listed raises ArgumentOutOfRangeException, which carries the offending value.
 */
using System;
using ObmeDor.Core.Date.Columns;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;

public static class ForecastingGranularityExtensions
{
    public static CalendarColumnType ToCalendarColumnType(this ForecastingGranularity granularity)
    {
        return granularity switch
        {
            ForecastingGranularity.Year => CalendarColumnType.Year,
            ForecastingGranularity.Semester => CalendarColumnType.Semester,
            ForecastingGranularity.Quarter => CalendarColumnType.Quarter,
            ForecastingGranularity.Month => CalendarColumnType.Month,
            ForecastingGranularity.Week => CalendarColumnType.Week,
            _ => throw new ArgumentOutOfRangeException(nameof(granularity), granularity, null),
        };
    }
}
