/*
 * Schedule kinds, daily or interval, with fixed numbers and a localized text type.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.UI.Models.ModelProcess
{
    [LocalizableEnum(typeof(ScheduleKindText))]
    [JavaScriptEnum("ObmeDor.UI.Model")]
    public enum ScheduleKind
    {
        Daily = 0,
        Interval = 1,
    }
}
