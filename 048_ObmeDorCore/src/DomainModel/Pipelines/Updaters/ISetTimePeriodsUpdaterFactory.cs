/*
 * Creates an ISetTimePeriodsUpdater bound to a date-settings pipeline and a calendar, because
 * UpdateFlag itself takes neither.
 */
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ISetTimePeriodsUpdaterFactory
{
    ISetTimePeriodsUpdater CreateUpdater(IPipeline<IFromDateSettingsLoader> pipeline, CalendarHierarchy calendar);
}
