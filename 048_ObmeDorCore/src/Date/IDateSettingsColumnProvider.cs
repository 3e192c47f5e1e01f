/*
 * Holds a mutable, ordered list of calendar hierarchies, along with cultures and a settable date
 * format string, and derives the date table's columns and populators from them. Hierarchies can be
 * appended, inserted at an index or removed by Guid. Column queries return all columns, one
 * calendar's columns, or level columns with the date column optionally included.
 */
using System.Collections.Generic;
using System.Globalization;
using ObmeDor.Core.Date.ColumnPopulators;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date
{
    public interface IDateSettingsColumnProvider
    {
        IReadOnlyList<CalendarHierarchy> CalendarHierarchies { get; }
        IReadOnlyList<CultureInfo> Cultures { get; }
        string DateFormatString { get; set; }
        void AddCalendarHierarchy(CalendarHierarchy calendarHierarchy);
        void InsertCalendarHierarchy(int index, CalendarHierarchy calendarHierarchy);
        void RemoveCalendarHierarchy(System.Guid calendarHierarchyId);

        IEnumerable<IColumn> GetColumns();
        IEnumerable<IColumnPopulator> GetAllColumnPopulators();
        IEnumerable<IColumn> GetCalendarColumns(System.Guid calendarId);
        IEnumerable<IColumn> LevelColumns(bool includeDateColumn);
        IColumn DateColumn { get; }
    }
}
