/*
 * Writes the calendar-independent columns of a date row: the date, a numeric day of week, a
 * weekday flag, and the UTC instants where the day starts and ends in the given zone.
 * CommonColumns lists them, and Populate finds each row slot by column id through the table
 * schema.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.Date.Columns.CaptionedColumns;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using NodaTime;
using NodaTime.Extensions;

namespace ObmeDor.Core.Date.ColumnPopulators
{
  public class CommonColumnPopulator : IColumnPopulator
  {
    public IEnumerable<IColumn> Columns
    {
      get { return CommonColumns.Select(c => c.Column); }
    }

    public void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone)
    {
      row[tableSchema.Ordinal(new CaptionedDateColumn().ColumnId)] = date.ToDateTimeUnspecified();
      // System DayOfWeek counts Sunday as 0, so the stored value runs from 1 for Sunday to 7 for
      // Saturday; Monday gives 2.
      row[tableSchema.Ordinal(new CaptionedDayOfWeekColumn().ColumnId)] = (int)date.DayOfWeek.ToDayOfWeek() + 1;
      row[tableSchema.Ordinal(new IsWeekdayColumn().ColumnId)] = !date.DayOfWeek.IsOneOf(IsoDayOfWeek.Saturday, IsoDayOfWeek.Sunday);
      row[tableSchema.Ordinal(new StartOfDayColumn().ColumnId)] = date.AtStartOfDayInZone(timeZone).ToDateTimeUtc();
      row[tableSchema.Ordinal(new EndOfDayColumn().ColumnId)] = date.PlusDays(1).AtStartOfDayInZone(timeZone).ToDateTimeUtc();
    }

    public IEnumerable<CommonColumn> CommonColumns
    {
      get
      {
        yield return new CaptionedDateColumn();
        yield return new CaptionedDayOfWeekColumn();
        yield return new IsWeekdayColumn();
        yield return new StartOfDayColumn();
        yield return new EndOfDayColumn();
      }
    }
  }
}
