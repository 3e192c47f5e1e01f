/*
 * Builds a rename-calendar updater bound to one pipeline, since RenameCalendar itself takes no
 * pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IRenameCalendarUpdaterFactory
{
    IRenameCalendarUpdater Build(IPipeline pipeline);
}
