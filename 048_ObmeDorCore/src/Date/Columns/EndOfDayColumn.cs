/*
 * Calendar-independent column holding the end of each day as a UTC date-time; its id equals its
 * spaced display name, with no prefix.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date.Columns
{
    public class EndOfDayColumn : CommonColumn
    {
        public EndOfDayColumn()
            : base(CalendarColumnType.EndOfDay)
        {
        }

        public override IColumn Column => new Column(ColumnId, new DisplayName(Name), DateTimeDataType.Utc);

        public override ColumnId ColumnId => new ColumnId(Name);
    }
}
