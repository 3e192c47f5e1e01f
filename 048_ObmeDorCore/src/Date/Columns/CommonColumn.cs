/*
 * Base for calendar-independent columns identified only by a CalendarColumnType; subclasses supply
 * Column and ColumnId, and the display name comes from a process-wide cache of spaced enum names
 * that CalendarColumn also reads.
 */
using System.Collections.Concurrent;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.Date.Columns
{
    public abstract class CommonColumn
    {
        private readonly CalendarColumnType calendarColumnType;
        private static readonly ConcurrentDictionary<CalendarColumnType, string> SpacedColumnNameLookup = 
            new ConcurrentDictionary<CalendarColumnType,string>();

        public abstract IColumn Column { get; }
        public abstract ColumnId ColumnId { get; }

        protected CommonColumn(CalendarColumnType calendarColumnType)
        {
            this.calendarColumnType = calendarColumnType;
        }

        public CalendarColumnType CalendarColumnType => calendarColumnType;

        public string Name => GetColumnName(calendarColumnType);

        public static string GetColumnName(CalendarColumnType columnType)
        {
            // The value argument is built before GetOrAdd runs, so the spacing conversion happens
            // on every call; the dictionary keeps the first string stored for each type.
            return SpacedColumnNameLookup.GetOrAdd(columnType, columnType.ToString().CamelToSpaced());
        }
    }
}
