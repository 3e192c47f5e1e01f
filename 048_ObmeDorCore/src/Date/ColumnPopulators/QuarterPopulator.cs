/*
 * Fills the quarter level of a calendar: the quarter itself, the quarter of year and the day of
 * quarter, each taken from the formatter. The inherited Columns lists quarter of year and day of
 * quarter, then the quarter level column last.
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
  public class QuarterPopulator : ConventionalColumnPopulator
  {
    public QuarterPopulator(IConventionalDateFormatter formatter, string columnNamePrefix, string columnIdPrefix)
      : base(formatter, columnNamePrefix, columnIdPrefix)
    {
    }

    protected override IEnumerable<CalendarColumn> CalendarColumns
    {
      get
      {
        yield return new CaptionedQuarterOfYearColumn(ColumnNamePrefix, ColumnIdPrefix);
        yield return new DayOfQuarterColumn(ColumnNamePrefix, ColumnIdPrefix);
      }
    }

    public override ICaptionedColumn LevelColumn
    {
      get { return new CaptionedQuarterColumn(ColumnNamePrefix, ColumnIdPrefix); }
    }

    public override void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone)
    {
      // Ids are read through Column.Id here; the columns are rebuilt from the same prefixes, so
      // they name the columns that Columns lists.
      row[tableSchema.Ordinal(LevelColumn.Column.Id)] = Formatter.GetQuarter(date);
      row[tableSchema.Ordinal(new CaptionedQuarterOfYearColumn(ColumnNamePrefix, ColumnIdPrefix).Column.Id)] = Formatter.GetQuarterOfYear(date);
      row[tableSchema.Ordinal(new DayOfQuarterColumn(ColumnNamePrefix, ColumnIdPrefix).Column.Id)] = Formatter.GetDayOfQuarter(date);
    }
  }
}
