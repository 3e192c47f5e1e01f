/*
 * Base for calendar-specific columns. It joins a calendar name and an id prefix to the shared
 * spaced name of its CalendarColumnType. From these it forms the display Name, the ColumnId and,
 * unless a subclass overrides it, an integer Column, so concrete subclasses usually only fix the
 * column type.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date.Columns
{
    public abstract class CalendarColumn : IHaveCalendarColumnType
    {
        private readonly string calendarName;
        private readonly string columnIdPrefix;
        private readonly CalendarColumnType calendarColumnType;

        protected CalendarColumn(string calendarName, string columnIdPrefix, CalendarColumnType calendarColumnType)
        {
            this.calendarName = calendarName;
            this.columnIdPrefix = columnIdPrefix;
            this.calendarColumnType = calendarColumnType;
        }

        public string Name => $"{calendarName} {UnprefixedColumnName()}";
        /// <summary>
        /// The prefix is joined with no separator, while Name puts a space after the calendar name.
        /// </summary>
        public ColumnId ColumnId => new ColumnId($"{columnIdPrefix}{UnprefixedColumnName()}");
        
        private string UnprefixedColumnName() => CommonColumn.GetColumnName(CalendarColumnType);
        
        public virtual IColumn Column => new Column(ColumnId, new DisplayName(Name), new IntegerDataType());

        public CalendarColumnType CalendarColumnType => calendarColumnType;
    }
}
