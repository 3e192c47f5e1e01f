/*
 * Declares an update to run after a calendar changes on a date-settings pipeline. The caller
 * passes the staging column ids as they were before the change.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ICalendarChangesCascader
{
    void Update(IPipeline<IFromDateSettingsLoader> pipeline, Guid calendarId, IReadOnlyList<ColumnId> previousStagingColumns);
}
