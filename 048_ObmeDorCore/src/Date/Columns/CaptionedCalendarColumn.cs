/*
 * Adds per-culture caption columns to a calendar column: for a given culture it builds a string
 * column whose id and display name append "_Caption_" and the culture's LCID to the base ColumnId
 * and Name, so each culture gets its own column.
 */
using System.Globalization;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date.Columns
{
    public abstract class CaptionedCalendarColumn : CalendarColumn, ICaptionedColumn, IHaveCalendarColumnType
    {
        protected CaptionedCalendarColumn(string calendarName, string columnIdPrefix, CalendarColumnType calendarColumnType)
            : base(calendarName, columnIdPrefix, calendarColumnType)
        {
        }

        public IColumn CaptionColumn(CultureInfo cultureInfo, int maxLength)
        {
            // An LCID of 1033, for example, gives the suffix "_Caption_1033" on both id and name.
            return new Column(CaptionColumnId(cultureInfo), new DisplayName(CaptionName(cultureInfo)), new StringDataType(maxLength));
        }

        public string CaptionName(CultureInfo cultureInfo)
        {
            return $"{Name}_Caption_{cultureInfo.LCID}";
        }

        public ColumnId CaptionColumnId(CultureInfo cultureInfo)
        {
            return new ColumnId($"{ColumnId.Value}_Caption_{cultureInfo.LCID}");
        }
    }
}
