/*
 * Six week pattern choices, marked with a JavaScript enum attribute.
 */
using Pelvazo.Attributes;

namespace ObmeDor.Core.Date
{
    [JavaScriptEnum("Pelvazo")]
    public enum WeekPattern
    {
        W445,
        W454,
        W544,
        WholeWeeks52,
        CalendarWeeks,
        WholeMonths13
    }
}
