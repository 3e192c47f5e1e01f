/*
 * Days of the week numbered Sunday 0 through Saturday 6, the same numbering as System.DayOfWeek.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Models.Loader
{
    [JavaScriptEnum("ObmeDor.UI.DateSettings")]
    [LocalizableEnum(typeof(WeekdayText))]
    public enum Weekday
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday
    }
}
