/*
 * Fills the semester level of a calendar: the semester as the level column and the semester of
 * year, both from the formatter. Through the inherited Columns the schema lists semester of year
 * first, then the semester column.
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
  public class SemesterPopulator : ConventionalColumnPopulator
  {
    public SemesterPopulator(IConventionalDateFormatter formatter, string columnNamePrefix, string columnIdPrefix)
      : base(formatter, columnNamePrefix, columnIdPrefix)
    {
    }

    protected override IEnumerable<CalendarColumn> CalendarColumns
    {
      get
      {
        yield return new CaptionedSemesterOfYearColumn(ColumnNamePrefix, ColumnIdPrefix);
      }
    }

    /// <summary>
    /// Returns a new column on each read, built from the same name and id prefixes as the calendar
    /// column.
    /// </summary>
    public override ICaptionedColumn LevelColumn
    {
      get { return new CaptionedSemesterColumn(ColumnNamePrefix, ColumnIdPrefix); }
    }

    public override void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone)
    {
      row[tableSchema.Ordinal(LevelColumn.ColumnId)] = Formatter.GetSemester(date);
      row[tableSchema.Ordinal(new CaptionedSemesterOfYearColumn(ColumnNamePrefix, ColumnIdPrefix).ColumnId)] = Formatter.GetSemesterOfYear(date);
    }
  }
}
