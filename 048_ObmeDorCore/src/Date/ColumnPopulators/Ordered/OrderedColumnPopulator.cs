/*
 * Abstract base for populators that pair each caption column with an order column. It keeps the
 * calendar name, the id prefix, a formatter for the order values, a caption formatter and the
 * culture for the captions, as public fields set once by the constructor without null checks;
 * subclasses expose a level column, the schema columns and Populate.
 */
using System.Collections.Generic;
using System.Globalization;
using ObmeDor.Core.Date.Captions.Formatters;
using ObmeDor.Core.Date.DateFormatters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using NodaTime;

namespace ObmeDor.Core.Date.ColumnPopulators.Ordered
{
  public abstract class OrderedColumnPopulator : IColumnPopulator
  {
    public string CalendarName;
    public string ColumnIdPrefix;
    public IConventionalDateFormatter DateFormatter;
    public IConventionalDateCaptionFormatter DateCaptionFormatter;
    public CultureInfo Culture;

    protected OrderedColumnPopulator(string calendarName, string columnIdPrefix, IConventionalDateFormatter dateFormatter, IConventionalDateCaptionFormatter dateCaptionFormatter, CultureInfo culture)
    {
      CalendarName = calendarName;
      ColumnIdPrefix = columnIdPrefix;
      DateFormatter = dateFormatter;
      DateCaptionFormatter = dateCaptionFormatter;
      Culture = culture;
    }

    public abstract IOrderedColumn LevelColumn { get; }

    public abstract IEnumerable<IColumn> Columns { get; }

    public abstract void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone);
  }
}
