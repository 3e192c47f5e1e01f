/*
 * Days of the week with Monday at 0, unlike System.DayOfWeek, which puts Sunday at 0.
 */
namespace ObmeDor.UI.Resources.SerializationModels
{
    public enum ScheduledDay
    {
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday
    }
}
