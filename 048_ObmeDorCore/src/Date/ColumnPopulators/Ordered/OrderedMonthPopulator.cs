/*
 * Writes the month level of a calendar in ordered form: a localized month caption and a
 * month-of-year caption from the caption formatter, each with an order column holding the plain
 * formatter value, plus a day-of-month number. The three column objects are built once from the
 * calendar name and prefix, and Columns, LevelColumn and Populate all reuse them.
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

  public class OrderedMonthPopulator : OrderedColumnPopulator
  {
    private int _maxLength;
    readonly OrderedMonthColumn _orderedMonthColumn;
    readonly OrderedMonthOfYearColumn _orderedMonthOfYearColumn;
    readonly DayOfMonthColumn _dayOfMonthColumn;

    /// <summary>
    /// maxLength sets the caption length of the month and month-of-year columns; the day-of-month
    /// column takes none.
    /// </summary>
    public OrderedMonthPopulator(string calendarName, string columnIdPrefix,
                                 IConventionalDateFormatter dateFormatter,
                                 IConventionalDateCaptionFormatter dateCaptionFormatter,
                                 CultureInfo culture,
                                 int maxLength)
      : base(calendarName, columnIdPrefix, dateFormatter, dateCaptionFormatter, culture)
    {
      _maxLength = maxLength;
      _orderedMonthColumn = new OrderedMonthColumn(calendarName, columnIdPrefix, maxLength);
      _orderedMonthOfYearColumn = new OrderedMonthOfYearColumn(calendarName, columnIdPrefix, maxLength);
      _dayOfMonthColumn = new DayOfMonthColumn(calendarName, columnIdPrefix);
    }

    /// <summary>
    /// Returns the same cached instance on every read.
    /// </summary>
    public override IOrderedColumn LevelColumn
    {
      get { return _orderedMonthColumn; }
    }

    public override IEnumerable<IColumn> Columns
    {
      get
      {
        yield return _orderedMonthColumn.Column;
        yield return _orderedMonthColumn.OrderColumn();
        yield return _orderedMonthOfYearColumn.Column;
        yield return _orderedMonthOfYearColumn.OrderColumn();
        yield return _dayOfMonthColumn.Column;
      }
    }

    public override void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone  timeZone)
    {
      // Each caption goes with its order value, so sorting on the order column ranks months by the
      // formatter's value, whatever the caption text in Culture.
      row[tableSchema.Ordinal(_orderedMonthColumn.ColumnId)] = DateCaptionFormatter.GetMonth(date, Culture);
      row[tableSchema.Ordinal(_orderedMonthColumn.OrderColumnId())] = DateFormatter.GetMonth(date);
      row[tableSchema.Ordinal(_orderedMonthOfYearColumn.ColumnId)] = DateCaptionFormatter.GetMonthOfYear(date, Culture);
      row[tableSchema.Ordinal(_orderedMonthOfYearColumn.OrderColumnId())] = DateFormatter.GetMonthOfYear(date);
      // Only a number is stored here, with no caption.
      row[tableSchema.Ordinal(_dayOfMonthColumn.ColumnId)] = DateFormatter.GetDayOfMonth(date);
    }
  }
}
