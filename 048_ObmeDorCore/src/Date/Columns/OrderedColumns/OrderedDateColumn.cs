/*
 * Date column shown as a string of up to maxLength characters, whose "Key" order column holds a
 * real date instead of an integer, so rows sort by calendar date.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date.Columns.OrderedColumns
{
    internal class OrderedDateColumn : OrderedCommonColumn
    {
        private readonly int maxLength;

        public OrderedDateColumn(int maxLength)
            : base(CalendarColumnType.Date, "Key")
        {
            this.maxLength = maxLength;
        }

        public override IColumn Column => new Column(ColumnId, new DisplayName(Name), new StringDataType(maxLength));

        public override IColumn OrderColumn()
        {
            return new Column(OrderedColumnId(), new DisplayName(OrderedColumnName()), new DateDataType());
        }

        /// <summary>
        /// No calendar prefix: the id is just the spaced name.
        /// </summary>
        public override ColumnId ColumnId => new ColumnId(Name);
    }
}
