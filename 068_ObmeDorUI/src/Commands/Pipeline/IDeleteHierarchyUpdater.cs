/*
 * Deletes the hierarchy with a given id from a pipeline.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Commands.Pipeline
{
    public interface IDeleteHierarchyUpdater {
        void DeleteHierarchy(IPipeline pipeline, HierarchyId hierarchyId);
    }
}
