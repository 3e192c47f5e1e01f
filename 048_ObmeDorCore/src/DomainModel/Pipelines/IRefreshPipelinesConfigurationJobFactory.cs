/*
 * Creates the pipeline configuration refresh job that checks for dependency cycles.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRefreshPipelinesConfigurationJobFactory
	{
		DependencyCycleCheckingRefreshPipelinesConfigurationJob CreateJob();
	}
}
