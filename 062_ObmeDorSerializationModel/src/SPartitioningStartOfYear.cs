/*
 * Twelve months numbered from January at 0, so the calendar month number is the value plus one:
 * for example, March is 2, which gives month 3.
 */
namespace ObmeDor.SerializationModel
{
    public enum SPartitioningStartOfYear
    {
        January,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
