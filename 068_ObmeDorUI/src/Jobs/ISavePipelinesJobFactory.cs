/*
 * Creates a save-pipelines job from any number of modified-pipelines providers passed as params.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;

namespace ObmeDor.UI.Jobs
{
    public interface ISavePipelinesJobFactory
    {
        ISavePipelinesJob CreateJob(params IModifiedPipelinesProvider[] modifiedPipelinesProviders);
    }
}
