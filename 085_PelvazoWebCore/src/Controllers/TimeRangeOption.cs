/*
 * Time-range choices marked for JavaScript under Pelvazo.BackgroundTasks; Any is value 0 and so
 * the default.
 */
#nullable enable

using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Controllers 
{
    [JavaScriptEnum(Namespace = "Pelvazo.BackgroundTasks")]
    public enum TimeRangeOption {
        Any,
        Today,
        Last24Hours,
        Last48Hours,
        Last7Days,
        Last14Days,
        Last28Days
    }
}
