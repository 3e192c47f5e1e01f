/*
 * Gathers the schema columns of a calendar-level populator: each calendar column's Column, then
 * the level column's Column, with null columns dropped. Subclasses name the columns and write the
 * row values in Populate.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using NodaTime;

namespace ObmeDor.Core.Date.ColumnPopulators
{
  public abstract class CalendarColumnPopulator : IColumnPopulator
  {
    protected readonly string ColumnNamePrefix;
    protected readonly string ColumnIdPrefix;

    protected CalendarColumnPopulator(string columnNamePrefix, string columnIdPrefix)
    {
      ColumnNamePrefix = columnNamePrefix;
      ColumnIdPrefix = columnIdPrefix;
    }

    public IEnumerable<IColumn> Columns
    {
      get
      {
        var columns = CalendarColumns.Select(c => c.Column);
        // LevelColumn may be null, as in MonthOfQuarterPopulator; the check skips it, so only the
        // calendar columns remain.
        if (LevelColumn != null) columns = columns.Concat(LevelColumn.Column.ToEnumerable());
        return columns.Where(c => c != null);
      }
    }

    public abstract void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone);

    public abstract ICaptionedColumn LevelColumn { get; }

    protected abstract IEnumerable<CalendarColumn> CalendarColumns { get; }
  }
}
