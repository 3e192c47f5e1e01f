/*
 * Writes the calendar-independent columns of a date row in ordered form: culture-formatted
 * captions for the date and day of week, each paired with an order column that sorts them
 * chronologically, plus a weekday flag and the day's start and end instants in UTC. The column
 * objects are built once in the constructor and reused by both Columns and Populate, so the ids
 * listed and the ids written come from the same instances.
 */
using System.Collections.Generic;
using System.Globalization;
using Pelvazo.Collections;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.Date.Columns.OrderedColumns;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using NodaTime;
using NodaTime.Extensions;

namespace ObmeDor.Core.Date.ColumnPopulators.Ordered
{
  public class CommonOrderedColumnPopulator : IColumnPopulator
  {
    readonly ObmeDor.Core.Date.Columns.OrderedColumns.OrderedDateColumn _orderedDateColumn;
    readonly OrderedDayOfWeekColumn _orderedDayOfWeekColumn;
    readonly IsWeekdayColumn _isWeekdayColumn;
    readonly StartOfDayColumn _startOfDayColumn;
    readonly EndOfDayColumn _endOfDayColumn;
    private CultureInfo _culture;
    private string _dateFormat;
    private string _weekFormat;

    /// <summary>
    /// maxLength is passed to both caption columns; culture must not be null, since Populate reads
    /// its TextInfo.
    /// </summary>
    public CommonOrderedColumnPopulator(CultureInfo culture, string dateFormat, string weekFormat, int maxLength)
    {
      _culture = culture;
      _dateFormat = dateFormat;
      _weekFormat = weekFormat;

      _orderedDateColumn = new ObmeDor.Core.Date.Columns.OrderedColumns.OrderedDateColumn(maxLength);
      _orderedDayOfWeekColumn = new OrderedDayOfWeekColumn(maxLength);
      _isWeekdayColumn = new IsWeekdayColumn();
      _startOfDayColumn = new StartOfDayColumn();
      _endOfDayColumn = new EndOfDayColumn();
    }

    public IEnumerable<IColumn> Columns
    {
      get
      {
        yield return _orderedDateColumn.Column;
        yield return _orderedDateColumn.OrderColumn();
        yield return _orderedDayOfWeekColumn.Column;
        yield return _orderedDayOfWeekColumn.OrderColumn();
        yield return _isWeekdayColumn.Column;
        yield return _startOfDayColumn.Column;
        yield return _endOfDayColumn.Column;
      }
    }

    public void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone)
    {
      // The date is formatted with the NodaTime pattern in _dateFormat and then title-cased, so a
      // lowercase month name such as "mars" becomes "Mars".
      row[tableSchema.Ordinal(_orderedDateColumn.ColumnId)] = _culture.TextInfo.ToTitleCase(date.ToString(_dateFormat, _culture));
      row[tableSchema.Ordinal(_orderedDateColumn.OrderColumn().Id)] = date.ToDateTimeUnspecified();
      row[tableSchema.Ordinal(_orderedDayOfWeekColumn.ColumnId)] = _culture.TextInfo.ToTitleCase(date.ToString(_weekFormat, _culture));
      // Numbered from 1 for Sunday to 7 for Saturday, because System DayOfWeek starts Sunday at 0.
      row[tableSchema.Ordinal(_orderedDayOfWeekColumn.OrderColumn().Id)] = (int)date.DayOfWeek.ToDayOfWeek() + 1;
      row[tableSchema.Ordinal(_isWeekdayColumn.ColumnId)] = !date.DayOfWeek.IsOneOf(IsoDayOfWeek.Saturday, IsoDayOfWeek.Sunday);
      row[tableSchema.Ordinal(_startOfDayColumn.ColumnId)] = date.AtStartOfDayInZone(timeZone).ToDateTimeUtc();
      row[tableSchema.Ordinal(_endOfDayColumn.ColumnId)] = date.PlusDays(1).AtStartOfDayInZone(timeZone).ToDateTimeUtc();
    }
  }
}
