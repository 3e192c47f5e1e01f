/*
 * Writes the quarter level of a calendar in ordered form: localized quarter and quarter-of-year
 * captions from the caption formatter, each with an order column holding the formatter's value,
 * plus a numeric day of quarter. The columns are built once in the constructor and reused by
 * Columns and LevelColumn.
 */
using System.Collections.Generic;
using System.Globalization;
using ObmeDor.Core.Date.Captions.Formatters;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.Date.Columns.OrderedColumns;
using ObmeDor.Core.Date.DateFormatters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using NodaTime;

namespace ObmeDor.Core.Date.ColumnPopulators.Ordered
{
  public class OrderedQuarterPopulator : OrderedColumnPopulator
  {
    readonly OrderedQuarterColumn _orderedQuarterColumn;
    readonly OrderedQuarterOfYearColumn _orderedQuarterOfYearColumn;
    readonly DayOfQuarterColumn _dayOfQuarterColumn;

    public OrderedQuarterPopulator(string calendarName, string columnIdPrefix, IConventionalDateFormatter dateFormatter, IConventionalDateCaptionFormatter dateCaptionFormatter, CultureInfo culture)
      : base(calendarName, columnIdPrefix, dateFormatter, dateCaptionFormatter, culture)
    {
      // Both caption columns get a fixed maxLength of 255; this constructor takes no length.
      _orderedQuarterColumn = new OrderedQuarterColumn(calendarName, columnIdPrefix, 255);
      _orderedQuarterOfYearColumn = new OrderedQuarterOfYearColumn(calendarName, columnIdPrefix, 255);
      _dayOfQuarterColumn = new DayOfQuarterColumn(calendarName, columnIdPrefix);
    }

    public override IOrderedColumn LevelColumn
    {
      get { return _orderedQuarterColumn; }
    }

    public override IEnumerable<IColumn> Columns
    {
      get
      {
        yield return _orderedQuarterColumn.Column;
        yield return _orderedQuarterColumn.OrderColumn();
        yield return _orderedQuarterOfYearColumn.Column;
        yield return _orderedQuarterOfYearColumn.OrderColumn();
        yield return _dayOfQuarterColumn.Column;
      }
    }

    public override void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone  timeZone)
    {
      // The caption in Culture is for display; the next line stores the sortable value.
      row[tableSchema.Ordinal(_orderedQuarterColumn.ColumnId)] = DateCaptionFormatter.GetQuarter(date, Culture);
      row[tableSchema.Ordinal(_orderedQuarterColumn.OrderColumnId())] = DateFormatter.GetQuarter(date);
      row[tableSchema.Ordinal(_orderedQuarterOfYearColumn.ColumnId)] = DateCaptionFormatter.GetQuarterOfYear(date, Culture);
      row[tableSchema.Ordinal(_orderedQuarterOfYearColumn.OrderColumnId())] = DateFormatter.GetQuarterOfYear(date);
      // This id comes from a fresh DayOfQuarterColumn built from the CalendarName and
      // ColumnIdPrefix fields, so it matches the cached column listed in Columns only while those
      // public fields keep their constructor values.
      row[tableSchema.Ordinal(new DayOfQuarterColumn(CalendarName, ColumnIdPrefix).Column.Id)] = DateFormatter.GetDayOfQuarter(date);
    }
  }
}
