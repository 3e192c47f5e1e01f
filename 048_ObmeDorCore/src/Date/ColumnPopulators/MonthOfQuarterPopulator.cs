/*
 * Populates a single month-of-quarter column, whose value comes from the formatter's
 * GetMonthOfQuarter.
 */
using System.Collections.Generic;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.Date.DateFormatters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using NodaTime;

namespace ObmeDor.Core.Date.ColumnPopulators
{
  public class MonthOfQuarterPopulator : ConventionalColumnPopulator
  {
    public MonthOfQuarterPopulator(IConventionalDateFormatter formatter, string columnNamePrefix, string columnIdPrefix)
      : base(formatter, columnNamePrefix, columnIdPrefix)
    {
    }

    protected override IEnumerable<CalendarColumn> CalendarColumns
    {
      get { yield return new MonthOfQuarterColumn(ColumnNamePrefix, ColumnIdPrefix); }
    }

    public override void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone)
    {
      // A fresh column built from the same prefixes supplies the id, so it matches the one listed
      // in CalendarColumns.
      row[tableSchema.Ordinal(new MonthOfQuarterColumn(ColumnNamePrefix, ColumnIdPrefix).ColumnId)] = Formatter.GetMonthOfQuarter(date);
    }

    /// <summary>
    /// There is no level column here, so the inherited Columns yields only the month-of-quarter
    /// column.
    /// </summary>
    public override ICaptionedColumn LevelColumn
    {
      get { return null; }
    }
  }
}
