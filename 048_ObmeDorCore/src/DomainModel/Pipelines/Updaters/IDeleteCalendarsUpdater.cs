/*
 * Declares deleting calendars, given as a read-only list of Guids, from a pipeline.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IDeleteCalendarsUpdater
{
    void DeleteCalendars(IReadOnlyList<Guid> calendarIds, IPipeline pipeline);
}
