/*
 * Factory that creates the process-added-pipelines job from the provider of added pipelines.
 */
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.Jobs
{
    public interface IProcessAddedPipelinesJobFactory
    {
        IProcessAddedPipelinesJob CreateJob(IAddedPipelinesProvider addedPipelinesProvider);
    }
}
