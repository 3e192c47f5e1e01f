/*
 * Day-of-week common column that has captions, stored as an integer column whose id and display
 * name are both its Name.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date.Columns.CaptionedColumns
{
  public class CaptionedDayOfWeekColumn : CaptionedCommonColumn
  {
    public CaptionedDayOfWeekColumn() : base(CalendarColumnType.DayOfWeek)
    {
    }

    public override IColumn Column
    {
      get { return new Column(ColumnId, new DisplayName(Name), new IntegerDataType()); }
    }

    public override ColumnId ColumnId
    {
      get { return new ColumnId(Name); }
    }
  }
}
