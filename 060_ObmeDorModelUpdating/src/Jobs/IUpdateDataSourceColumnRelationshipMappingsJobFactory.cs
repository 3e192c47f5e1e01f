
/*
 * Creates a relationship-mapping job from a refresh job, so that refresh job has to be built
 * before this factory is called.
 */
namespace ObmeDor.ModelUpdating.Jobs
{
    public interface IUpdateDataSourceColumnRelationshipMappingsJobFactory
    {
        UpdateAllDataSourceColumnRelationshipMappingsJob CreateJob(DependencyCycleCheckingRefreshPipelinesAndUpdateDataSourceColumnsJob refreshPipelinesAndUpdateDataSourceColumnsJob);
    }
}
