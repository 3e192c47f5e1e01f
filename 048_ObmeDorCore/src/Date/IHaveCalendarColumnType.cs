/*
 * Exposes a CalendarColumnType; both captioned and ordered date columns extend it.
 */
using ObmeDor.Core.Date.Columns;

namespace ObmeDor.Core.Date
{
    public interface IHaveCalendarColumnType
    {
        CalendarColumnType CalendarColumnType { get; }
    }
}
