/*
 * Calendar column whose main value is a string of at most maxLength characters, paired with an
 * integer order column used to sort it. The order column's name and id add a space and
 * columnSuffix to the main Name and ColumnId.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date.Columns.OrderedColumns
{
    public abstract class OrderedCalendarColumn : CalendarColumn, IOrderedColumn, IHaveCalendarColumnType
    {
        private readonly string columnSuffix;
        private readonly int maxLength;

        protected OrderedCalendarColumn([NotNull] string calendarName, [NotNull] string columnIdPrefix, 
            CalendarColumnType calendarColumnType, string columnSuffix, int maxLength)
            : base(calendarName, columnIdPrefix, calendarColumnType)
        {
            this.columnSuffix = columnSuffix;
            this.maxLength = maxLength;
        }

        public override IColumn Column => new Column(ColumnId, new DisplayName(Name), new StringDataType(maxLength));

        public IColumn OrderColumn()
        {
            return new Column(OrderColumnId(), new DisplayName(OrderedColumnName()), new IntegerDataType());
        }

        public string OrderedColumnName() => $"{Name} {columnSuffix}";
        /// <summary>
        /// Unlike the main ColumnId, which has no gap after the prefix, the suffix here follows a
        /// space.
        /// </summary>
        public ColumnId OrderColumnId() => new ColumnId($"{ColumnId.Value} {columnSuffix}");
    }
}
