/*
 * Base for calendar populators that draw their values from one date formatter, which is required:
 * a null formatter throws ArgumentNullException at construction.
 */
using System;
using ObmeDor.Core.Date.DateFormatters;
using ObmeDor.Core.Relational.Data;
using NodaTime;

namespace ObmeDor.Core.Date.ColumnPopulators
{
  public abstract class ConventionalColumnPopulator : CalendarColumnPopulator
  {
    protected IConventionalDateFormatter Formatter;

    protected ConventionalColumnPopulator(IConventionalDateFormatter formatter, string columnNamePrefix, string columnIdPrefix)
      : base(columnNamePrefix, columnIdPrefix)
    {
      if (formatter == null) throw new ArgumentNullException("formatter");

      Formatter = formatter;
    }
  }
}
