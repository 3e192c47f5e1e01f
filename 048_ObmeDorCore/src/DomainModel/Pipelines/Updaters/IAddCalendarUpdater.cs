/*
 * Declares adding a calendar, chosen by CalendarType and Guid, to a pipeline whose loader is typed
 * as IFromDateSettingsLoader, so other pipelines cannot be passed.
 */
using System;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IAddCalendarUpdater
{
    void AddCalendar(IPipeline<IFromDateSettingsLoader> pipeline, CalendarType calendarType, Guid calendarId);
}
