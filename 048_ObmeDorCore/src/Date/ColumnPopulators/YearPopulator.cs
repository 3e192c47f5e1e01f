/*
 * Fills the year level of a calendar: the year as the level column and the day of year, both taken
 * from the formatter. The inherited Columns lists day of year, then the year column.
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
  public class YearPopulator : ConventionalColumnPopulator
  {
    public YearPopulator(IConventionalDateFormatter formatter, string columnNamePrefix, string columnIdPrefix)
      : base(formatter, columnNamePrefix, columnIdPrefix)
    {
    }

    protected override IEnumerable<CalendarColumn> CalendarColumns
    {
      get { yield return new DayOfYearColumn(ColumnNamePrefix, ColumnIdPrefix); }
    }

    public override ICaptionedColumn LevelColumn
    {
      get { return new CaptionedYearColumn(ColumnNamePrefix, ColumnIdPrefix); }
    }

    public override void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone)
    {
      // Both ids come from columns rebuilt with the constructor's prefixes, which match the
      // columns the schema was given.
      row[tableSchema.Ordinal(LevelColumn.ColumnId)] = Formatter.GetYear(date);
      row[tableSchema.Ordinal(new DayOfYearColumn(ColumnNamePrefix, ColumnIdPrefix).ColumnId)] = Formatter.GetDayOfYear(date);
    }
  }


}
