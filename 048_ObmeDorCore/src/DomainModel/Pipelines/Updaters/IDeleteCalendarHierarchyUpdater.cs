/*
 * Declares deleting one calendar hierarchy, found by calendar Guid, from pipeline analytics.
 */
using System;
using ObmeDor.Core.Analytics;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IDeleteCalendarHierarchyUpdater
{
    void DeleteCalendarHierarchy(IPipelineAnalytics analytics, Guid calendarId);
}
