/*
 * Adds localized caption columns to a common column: each culture gets its own string column,
 * named after the column and the culture's LCID.
 */
using System.Globalization;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date.Columns.CaptionedColumns
{
  public abstract class CaptionedCommonColumn : CommonColumn, ICaptionedColumn
  {
    protected CaptionedCommonColumn(CalendarColumnType calendarColumnType) : base(calendarColumnType)
    {
    }

    public IColumn CaptionColumn(CultureInfo cultureInfo, int maxLength)
    {
      return new Column(CaptionColumnId(cultureInfo), new DisplayName(CaptionName(cultureInfo)), new StringDataType(maxLength));
    }

    public string CaptionName(CultureInfo cultureInfo)
    {
      // For a column named X and a culture with LCID 1033, this gives "X_Caption_1033".
      return string.Format("{0}_Caption_{1}", Name, cultureInfo.LCID);
    }

    public ColumnId CaptionColumnId(CultureInfo cultureInfo)
    {
      return new ColumnId(CaptionName(cultureInfo));
    }
  }
}
