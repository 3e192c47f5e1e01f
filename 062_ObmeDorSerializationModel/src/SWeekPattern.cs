/*
 * Six week patterns numbered by position, with W445 at 0 as the default.
 */
namespace ObmeDor.SerializationModel
{
    public enum SWeekPattern
    {
        W445,
        W454,
        W544,
        WholeWeeks52,
        CalendarWeeks,
        WholeMonths13
    }
}
