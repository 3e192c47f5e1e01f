/*
 * Calendar-independent column paired with an integer order column named Name plus a space and the
 * suffix; that same text is the order column's id, and subclasses may override OrderColumn to
 * change its data type.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date.Columns.OrderedColumns
{
    public abstract class OrderedCommonColumn : CommonColumn, IOrderedColumn, IHaveCalendarColumnType
    {
        private readonly string columnSuffix;

        protected OrderedCommonColumn(CalendarColumnType calendarColumnType, string columnSuffix)
            : base(calendarColumnType)
        {
            this.columnSuffix = columnSuffix;
        }

        public virtual IColumn OrderColumn()
        {
            return new Column(OrderedColumnId(), new DisplayName(OrderedColumnName()), new IntegerDataType());
        }

        public string OrderedColumnName() => $"{Name} {columnSuffix}";

        protected ColumnId OrderedColumnId() => new ColumnId($"{OrderedColumnName()}");
    }
}
