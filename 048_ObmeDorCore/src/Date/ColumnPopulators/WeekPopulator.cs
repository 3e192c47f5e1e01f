/*
 * Fills the week level of a calendar: the week as the level column and the week of year, both
 * taken from the formatter. The inherited Columns lists week of year first and the week level
 * column after it.
 */
using System.Collections.Generic;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.Date.Columns.CaptionedColumns;
using ObmeDor.Core.Date.DateFormatters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using NodaTime;

namespace ObmeDor.Core.Date.ColumnPopulators
{
  public class WeekPopulator : ConventionalColumnPopulator
  {
    public WeekPopulator(IConventionalDateFormatter formatter, string columnNamePrefix, string columnIdPrefix)
      : base(formatter, columnNamePrefix, columnIdPrefix)
    {
    }

    protected override IEnumerable<CalendarColumn> CalendarColumns
    {
      get { yield return new CaptionedWeekOfYearColumn(ColumnNamePrefix, ColumnIdPrefix); }
    }

    public override ICaptionedColumn LevelColumn
    {
      get { return new CaptionedWeekColumn(ColumnNamePrefix, ColumnIdPrefix); }
    }

    public override void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone)
    {
      // LevelColumn builds a new column, whose id is looked up in the schema to find the row slot.
      row[tableSchema.Ordinal(LevelColumn.ColumnId)] = Formatter.GetWeek(date);
      row[tableSchema.Ordinal(new CaptionedWeekOfYearColumn(ColumnNamePrefix, ColumnIdPrefix).ColumnId)] = Formatter.GetWeekOfYear(date);
    }
  }
}
