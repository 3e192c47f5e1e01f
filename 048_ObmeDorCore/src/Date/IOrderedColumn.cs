/*
 * A date column with a calendar column type that also yields a separate ordering column and that
 * column's name.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date
{
    public interface IOrderedColumn : IHaveCalendarColumnType
    {
        IColumn Column { get; }

        string Name { get; }

        IColumn OrderColumn();
        string OrderedColumnName();
        ColumnId ColumnId { get; }
    }
}
