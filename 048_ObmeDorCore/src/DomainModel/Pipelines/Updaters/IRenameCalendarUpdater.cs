/*
 * Declares renaming a calendar hierarchy, with the date settings passed in alongside the new name.
 */
using ObmeDor.Core.Date;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IRenameCalendarUpdater
{
    void RenameCalendar(CalendarHierarchy calendar, string newName, DateSettings dateSettings);
}
