/*
 * Date settings as strings: first and last day, relative last day with year offset, format string,
 * plus calendar hierarchies.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Loader
{
    [UsedInTypeScript]
    public interface IDateSettings
    {
        IEnumerable<ICalendarHierarchy> CalendarHierarchies { get; }
        string FirstDay { get; }
        string LastDay { get; }
        string RelativeLastDay { get; }
        bool LastDayIsRelative { get; }
        int LastDayYearOffset { get; }
        string DateFormatString { get; }
    }
}
