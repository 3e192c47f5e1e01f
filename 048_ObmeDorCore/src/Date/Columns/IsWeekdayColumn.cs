/*
 * Calendar-independent boolean column telling whether a day is a weekday; its id equals its spaced
 * display name, with no prefix.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date.Columns
{
    public class IsWeekdayColumn : CommonColumn
    {
        public IsWeekdayColumn()
            : base(CalendarColumnType.IsWeekday)
        {
        }

        public override IColumn Column => new Column(ColumnId, new DisplayName(Name), new BooleanDataType());
        public override ColumnId ColumnId => new ColumnId(Name);
    }
}
