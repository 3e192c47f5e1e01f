/*
 * Day-of-week column shown as a string of up to maxLength characters and sorted by an integer
 * order column suffixed "Index"; its id is the plain spaced name.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date.Columns.OrderedColumns
{
    internal class OrderedDayOfWeekColumn : OrderedCommonColumn
    {
        private readonly int maxLength;

        public OrderedDayOfWeekColumn(int maxLength)
            : base(CalendarColumnType.DayOfWeek, "Index")
        {
            this.maxLength = maxLength;
        }

        public override IColumn Column => new Column(ColumnId, new DisplayName(Name), new StringDataType(maxLength));
        public override ColumnId ColumnId => new ColumnId(Name);
    }
}
