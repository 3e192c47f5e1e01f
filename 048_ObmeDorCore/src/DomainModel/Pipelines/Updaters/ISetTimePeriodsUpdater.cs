/*
 * Declares setting one TimePeriods flag on or off.
 */
using ObmeDor.Core.Date;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ISetTimePeriodsUpdater
{
    void UpdateFlag(TimePeriods flag, bool value);
}
