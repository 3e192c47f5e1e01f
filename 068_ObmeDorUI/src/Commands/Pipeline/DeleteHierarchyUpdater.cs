/*
 * Deletes a hierarchy by forwarding its id to RemoveHierarchy on the pipeline's analytics.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Commands.Pipeline;

public class DeleteHierarchyUpdater : IDeleteHierarchyUpdater
{
    public void DeleteHierarchy(IPipeline pipeline, HierarchyId hierarchyId)
    {
        pipeline.Analytics.RemoveHierarchy(hierarchyId);
    }
}
