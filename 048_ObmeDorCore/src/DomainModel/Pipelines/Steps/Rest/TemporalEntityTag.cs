/*
 * Subtypes of the temporal entity category: points in time, ranges, durations and sets.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public enum TemporalEntityTag
    {
        Date,
        Time,
        DateTime,
        DateRange,
        TimeRange,
        DateTimeRange,
        Duration,
        SetTemporal
    }
}
