/*
 * A date column with a calendar column type that can also produce a culture-specific caption
 * column and caption name. The caption column takes a culture and a maxLength.
 */
using System.Globalization;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date
{
    public interface ICaptionedColumn : IHaveCalendarColumnType
    {
        IColumn Column { get; }
        string Name { get; }
        ColumnId ColumnId { get; }

        IColumn CaptionColumn(CultureInfo cultureInfo, int maxLength);
        string CaptionName(CultureInfo cultureInfo);
    }
}
