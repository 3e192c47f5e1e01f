/*
 * Builds the dependency-cycle-checking refresh job from a configuration of target pipelines and a
 * per-pipeline update rule.
 */
namespace ObmeDor.ModelUpdating.Jobs
{
    public interface IRefreshPipelinesAndUpdateDataSourceColumnsJobFactory
    {
        DependencyCycleCheckingRefreshPipelinesAndUpdateDataSourceColumnsJob CreateJob(IRefreshAndUpdateDataSourceColumnsConfiguration configuration);
    }
}
