/*
 * Declares adding a hierarchy with an id and a name to pipeline analytics rather than to a
 * pipeline.
 */
using ObmeDor.Core.Analytics;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IAddHierarchyUpdater
{
    void Add(IPipelineAnalytics analytics, HierarchyId hierarchyId, string hierarchyName);
}
