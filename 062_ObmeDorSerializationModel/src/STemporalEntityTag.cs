/*
 * Eight temporal tags numbered by position, from Date at 0 to SetTemporal at 7.
 */
namespace ObmeDor.SerializationModel
{
    public enum STemporalEntityTag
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
