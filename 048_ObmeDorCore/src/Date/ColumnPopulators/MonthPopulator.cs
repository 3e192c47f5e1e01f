/*
 * Fills the month level of a calendar: the month itself as the level column, the month of year and
 * the day of month, each taken from the formatter. Through the inherited Columns the schema lists
 * month of year, day of month, then the month level column.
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

  public class MonthPopulator : ConventionalColumnPopulator
  {
    public MonthPopulator(IConventionalDateFormatter formatter, string columnNamePrefix, string columnIdPrefix) : base(formatter, columnNamePrefix, columnIdPrefix)
    {
    }

    protected override IEnumerable<CalendarColumn> CalendarColumns
    {
      get
      {
        yield return new CaptionedMonthOfYearColumn(ColumnNamePrefix, ColumnIdPrefix);
        yield return new DayOfMonthColumn(ColumnNamePrefix, ColumnIdPrefix);
      }
    }

    /// <summary>
    /// Returns a new instance on each read, built from the same prefixes as the calendar columns.
    /// </summary>
    public override ICaptionedColumn LevelColumn
    {
      get { return new CaptionedMonthColumn(ColumnNamePrefix, ColumnIdPrefix); }
    }

    public override void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone)
    {
      row[tableSchema.Ordinal(LevelColumn.ColumnId)] = Formatter.GetMonth(date);
      row[tableSchema.Ordinal(new CaptionedMonthOfYearColumn(ColumnNamePrefix, ColumnIdPrefix).ColumnId)] = Formatter.GetMonthOfYear(date);
      row[tableSchema.Ordinal(new DayOfMonthColumn(ColumnNamePrefix, ColumnIdPrefix).ColumnId)] = Formatter.GetDayOfMonth(date);
    }
  }

}
